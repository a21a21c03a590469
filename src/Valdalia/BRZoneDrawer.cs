/*
 * Drives the zone centre and inner radius properties on this renderer's material. Awake sizes the
 * zone as a square of the level side length and resets it, and Terminate returns to that same
 * reset state.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
	[RequireComponent(typeof(Renderer))]
	public class BRZoneDrawer : MonoBehaviour
	{
		private const string CenterShaderName = "_BadZoneCenter";
		private const string InnerRadiusShaderName = "_BadZoneRadius";
		
		private Material Material { get; set; }

		private LevelSettings levelSettings;
		private Vector2 zoneSize;
		
		[Inject]
		public void Construct(LevelSettings levelSettings)
		{
			this.levelSettings = levelSettings;
		}

		private void Awake()
		{
			// Renderer.material returns this renderer's own material instance, so these property
			// writes do not reach other renderers sharing the asset.
			Material = GetComponent<Renderer>().material;
			// Reads levelSettings, so Construct must have run before Awake.
			InitializeZone(new Vector2(levelSettings.LevelSideSize, levelSettings.LevelSideSize));
		}

		public void InitializeZone(Vector2 zoneSize)
		{
			this.zoneSize = zoneSize;
			ResetZone();
		}

		public void DrawCurrentZone(Vector2 center, float innerRadius)
		{
			Material.SetVector(CenterShaderName, center);
			Material.SetFloat(InnerRadiusShaderName, innerRadius);
		}

		public void Terminate()
		{
			ResetZone();
		}

		private void ResetZone()
		{
			// Half the square's diagonal, so a circle at the origin reaches every corner; e.g.
			// side 100 gives 100 × 1.414 × 0.5 ≈ 70.7.
			DrawCurrentZone(Vector2.zero, zoneSize.x * Mathf.Sqrt(2f) * 0.5f);
		}
	}
}
