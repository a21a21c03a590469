/*
 * Clickable buffer cell. It is a button that raises OnBufferCellClicked, with setters for its item
 * sprite, name, background color and transparency. ItemChangerBufferCellDrawer moves it and reads
 * Radius and CachedTransform to draw its line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemChangerBufferCell : MonoBehaviour
{
	private const string Tag = "BufferSlotButton";

	[SerializeField]
	[Header("UI Components")]
	private Button button;

	[SerializeField]
	private Image buttonBackgroundImage;

	[SerializeField]
	private Image backgroundImage;

	[SerializeField]
	private Image itemImage;

	[SerializeField]
	private Text itemNameLabel;

	private Transform cachedTransform;

	/// <summary>
	/// Fixed radius the drawer uses to end the connecting line at the cell's edge rather than at
	/// its center.
	/// </summary>
	public float Radius {
		get {
			return 30f;
		}
	}

	public Transform CachedTransform {
		get {
			if (cachedTransform == null) {
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public event EventHandler OnBufferCellClicked;

	private void Awake() {
		button.onClick.AddListener(delegate {
			GameLogger.Debug("BufferSlotButton ItemChangerBufferCell clicked");
			OnBufferCellClicked?.Invoke(this, EventArgs.Empty);
		});
		itemNameLabel.text = string.Empty;
	}

	/// <summary>
	/// A null sprite is ignored and the previous sprite stays.
	/// </summary>
	public void SetItemSprite(Sprite sprite) {
		if (sprite != null) {
			itemImage.sprite = sprite;
		}
	}

	/// <summary>
	/// backgroundImage is left out, so it keeps its own opacity.
	/// </summary>
	public void SetAlpha(float alpha) {
		SetImageAlpha(buttonBackgroundImage, alpha);
		SetImageAlpha(itemImage, alpha);
	}

	/// <summary>
	/// Only the Button component is toggled, so the cell stays visible but stops taking clicks.
	/// </summary>
	public void SetActive(bool isActive) {
		button.enabled = isActive;
	}

	public void SetItemName(string itemName) {
		itemNameLabel.text = itemName;
	}

	public void SetBackgroundColor(Color color) {
		backgroundImage.color = color;
	}

	private void SetImageAlpha(Image image, float alpha) {
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
