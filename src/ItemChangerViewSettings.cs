/*
 * Inspector-editable asset holding the buffer cells' tween durations in seconds, their scale and
 * alpha ranges, and the line's dot sprite and color, all read by ItemChangerBufferCellDrawer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemChangerViewSettings", menuName = "Settings/View/ItemChangerView")]
public partial class ItemChangerViewSettings : ScriptableObject
{
	[SerializeField]
	[Header("Item Cell Time Settings")]
	private float moveForwardDuration = 0.3f;

	[SerializeField]
	private float moveBackDuration = 0.3f;

	[SerializeField]
	[Header("Item Cell Position Settings")]
	private float cellDistanceFromCenter = 10f;

	public float MoveForwardDuration => moveForwardDuration;

	public float MoveBackDuration => moveBackDuration;

	public float CellDistanceFromCenter => cellDistanceFromCenter;

	public Vector3 StartScale => startScale;

	public Vector3 EndScale => endScale;

	[Header("Item Cell Transparency Settings")]
	[SerializeField]
	private float startAlpha = 0.5f;

	[SerializeField]
	private float endAlpha = 1f;

	public float StartAlpha => startAlpha;

	public float EndAlpha => endAlpha;

	[SerializeField]
	[Header("Cell's Line Settings")]
	private Sprite dotSprite;

	public Sprite DotSprite => dotSprite;

	[Header("Item Cell Line")]
	[SerializeField]
	private Color itemCellLineColor;

	public Color ItemCellLineColor => itemCellLineColor;

	/// <summary>
	/// Sets startScale and endScale to zero and one, so cells grow from nothing to full size;
	/// values saved on the asset replace these when Unity deserializes it.
	/// </summary>
	public ItemChangerViewSettings() {
		startScale = Vector3.zero;
		endScale = Vector3.one;
	}
}
