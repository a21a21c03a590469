/*
 * Supplies camera tuning as an asset. It holds a starting zoom and an additive zoom, separate
 * speeds for zooming up and down, a zoom step, and a border in percent, all read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameCameraSettings", menuName = "Settings/Camera/GameCameraSettings")]
public class GameCameraSettings : ScriptableObject
{
	[Header("Base Settings")]
	[SerializeField]
	private float additiveZoom = 8.0f;
	[SerializeField]
	private float startZoom = 11;

	[Header("Speed")]
	[SerializeField]
	private float zoomSpeedUp = 1.0f;
	[SerializeField]
	private float zoomSpeedDown = 0.1f;
	[SerializeField]
	private float zoomStep = 2.0f;

	/// <summary>
	/// Range limits only what the inspector lets you enter, so a value stored by other means is not
	/// clamped to 0 to 30.
	/// </summary>
	[Range(0, 30)]
	[Tooltip("In Persents")]
    [Header("Border")]
    [SerializeField]
	private float border = 5.0f;

	public float AdditiveZoom
	{
		get { return additiveZoom; }
	}

	public float StartZoom
	{
		get { return startZoom; }
	}

	public float Border
	{
		get { return border; }
	}

	public float ZoomSpeedUp
	{
		get { return zoomSpeedUp; }
	}

	public float ZoomSpeedDown
	{
		get { return zoomSpeedDown; }
	}

	public float ZoomStep
	{
		get { return zoomStep; }
	}
}
