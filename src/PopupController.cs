/*
 * Shows one popup at a time with a header and a body. Requests made while it is visible are
 * queued, and closing shows the most recently queued one instead of hiding, so waiting messages
 * appear last-in first-out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupController: MonoBehaviour
{

	public Text Header;
	public Text Body;
	public GameObject Popup;
	private List<KeyValuePair<string, string>> awaitingList=new List<KeyValuePair<string, string>>(); 

	void Start()
	{
	}

	void Update()
	{
		
	}

	public void showPopup(string header, string body)
	{
		if (Popup.activeInHierarchy) {
			awaitingList.Add (new KeyValuePair<string, string> (header, body));
			return;
		}
			Header.text = header;
			Body.text = body;
			Popup.SetActive(true);
	}

	public void closePopup()
	{
		// The panel stays active while the next queued message is swapped in.
		if (awaitingList.Count > 0) {
			int lastIndex = awaitingList.Count-1;
			var item = awaitingList[lastIndex];
			Header.text = item.Key;
			Body.text = item.Value;
			awaitingList.RemoveAt (lastIndex);
			return;
		}
		Popup.SetActive(false);
	}
}
