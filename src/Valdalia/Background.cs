/*
 * Sizes the level background from LevelSettings and exposes switches for the bad zone, the grid,
 * the border and the menu particle object. The shader switches each write 1 or 0 to a float
 * property on this renderer's material. Awake turns every feature off before sizing, so callers
 * must enable what they need afterwards.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
	[RequireComponent(typeof(Renderer))]
	public class Background : MonoBehaviour
	{
		private const string Tag = nameof(Background);
		private const string MainTexName = "_MainTex";
		private const string GridName = "_Grid";
		private const string BadZonePropertyName = "_BadZone";
		private const string BorderEnablePropertyName = "_ZoneBorder";
		private const string BorderSizePropertyName = "_ZoneBorderSize";

		[SerializeField]
		[Header("Components")]
		private Border border;
		[SerializeField]
		[Header("Main menu background particles")]
		private GameObject menuBackgroundParticlesPrefab;
		
		private LevelSettings levelSettings;
		
		private Material Material { get; set; }
		
		private Vector2 size;
		
		[Inject]
		public void Construct(LevelSettings levelSettings)
		{
			this.levelSettings = levelSettings;
		}

		private void Awake()
		{
			EnableMenuParticles(false);
			// Fetched before the shader switches below so their writes land on this material; the
			// particle call just above does not use it.
			Material = GetComponent<Renderer>().material;
			EnableBRZone(false);
			EnableGrid(false);
			EnableBorder(false);
			
			// Negative settings are clamped to zero.
			float sideSize = Mathf.Max(0f, levelSettings.LevelSideSize);
			float borderSize = Mathf.Max(0f, levelSettings.LevelBorderSize);
			SetSize(sideSize, borderSize);
		}

		public void EnableBRZone(bool isEnabled)
		{
			float value = isEnabled ? 1f : 0f;
			Material.IfNotNull()?.SetFloat(BadZonePropertyName, value);
		}

		public void EnableGrid(bool isEnabled)
		{
			float value = isEnabled ? 1f : 0f;
			Material.IfNotNull()?.SetFloat(GridName, value);
		}

		public void EnableBorder(bool isEnabled)
		{
			float value = isEnabled ? 1f : 0f;
			Material.IfNotNull()?.SetFloat(BorderEnablePropertyName, value);
		}

		public void EnableMenuParticles(bool isEnabled)
		{
			menuBackgroundParticlesPrefab.IfNotNull()?.SetActive(isEnabled);
		}
		
		private void SetSize(float sideSize, float borderSize)
		{
			// E.g. side 100 and border 20 scale the background to 120 × 120 and the border to 100
			// / 120 ≈ 0.83, which, if the border is a child of this transform, gives it a world
			// size of 100.
			float newSize = sideSize + borderSize;
			size = new Vector2(newSize, newSize);
			transform.localScale = new Vector3(size.x, size.y, 1f);
			
			// The shader's border size property receives the playable side length, not borderSize.
			SetBorderSize(sideSize);
			
			if (border != null)
			{
				float scale = sideSize / newSize;
				border.transform.localScale = new Vector3(scale, scale, scale);
			}
		}

		private void SetBorderSize(float borderSize)
		{
			Material.IfNotNull()?.SetFloat(BorderSizePropertyName, borderSize);
		}
	}
}
