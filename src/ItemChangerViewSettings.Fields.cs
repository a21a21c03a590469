/*
 * Serialized start and end scales for the item cells of the item changer.
 */
using UnityEngine;

public partial class ItemChangerViewSettings
{
	[SerializeField]
	[Header("Item Cell Scale Settings")]
	private Vector3 startScale;

	[SerializeField]
	private Vector3 endScale;
}
