/*
 * Root UI canvas exposing the containers for screens, popups, pushups, the joystick and tutorials;
 * ScreenManager parents screens under ScreenViewContainerTrasform.
 */
using UnityEngine;

public class MainCanvas : MonoBehaviour
{
	[SerializeField]
	private Transform screenViewContainerTrasform;

	[SerializeField]
	private Transform popupViewContainerTransform;

	[SerializeField]
	private Transform pushupContainerTransform;

	[SerializeField]
	private Transform joystickContainerTransform;

	[SerializeField]
	private Transform animatingTutorialContainerTransform;

	[SerializeField]
	private Canvas canvas;

	public Transform ScreenViewContainerTrasform => screenViewContainerTrasform;

	public Transform PopupViewContainerTransform => popupViewContainerTransform;

	public Transform PushupContainerTransform => pushupContainerTransform;

	public Transform JoystickContainerTransform => joystickContainerTransform;

	public Transform AnimatingTutorialContainerTransform => animatingTutorialContainerTransform;

	public Camera UICamera { get; private set; }

	private void Awake() {
		// Renders the canvas through the camera on the object tagged GameTags.UICamera. If no such
		// object exists, FindGameObjectWithTag returns null and this line throws.
		UICamera = GameObject.FindGameObjectWithTag(GameTags.UICamera).GetComponent<Camera>();
		canvas.worldCamera = UICamera;
	}
}
