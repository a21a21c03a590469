/*
 * Collects UI tuning as an asset. It holds button click delays, the alpha for locked inventory
 * cells, and colors for inventory buttons and effect pictograms by level. It also holds sprites
 * for pictogram outlines and inventory cell states, fade timings for effects, a scale curve with
 * an amplitude for inventory cells, and a loading circle material. Almost every member is a
 * read-only property. The two methods map a level number onto one of two colors.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "UISettings", menuName = "Settings/UI/UISettings")]
public class UISettings : ScriptableObject
{
    private const string Tag = "UISettings";

    [SerializeField]
    [Header("Base settings")]
    private float buttonClickDelay = 0.3f;

    [SerializeField]
    private float buttonClickDelayForActiveState = 0.7f;

    /// <summary>
    /// The 0 to 1 limit applies only to editing in the inspector.
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float lockedCellAlpha = 0.7f;

    /// <summary>
    /// Of these three colors, GetItemPictogramColor returns only Lvl1 and Lvl2, so the empty color
    /// is reached only through its own property.
    /// </summary>
    [Header("Inventory Button Item Level Color Settings")]
    [SerializeField]
    private Color inventoryButtonColorEmpty;

    [SerializeField]
    private Color inventoryButtonColorLvl1;

    [SerializeField]
    private Color inventoryButtonColorLvl2;

    [Header("Effects pictogram Level Color Settings")]
    [SerializeField]
    private Color effectPictogramColorLvl1;

    [SerializeField]
    private Color effectPictogramColorLvl2;

    /// <summary>
    /// The debuff color is exposed only by its property and is never picked by
    /// GetEffectPictogramColor.
    /// </summary>
    [SerializeField]
    private Color effectPictogramDebuffColor;

    [Header("Effects pictogram Settings")]
    [SerializeField]
    private Color effectPictogramPlaceholderColor;

    [SerializeField]
    private Sprite effectPictogramOuterPlaceholderSprite;

    [SerializeField]
    private Sprite effectPictogramOuterSprite;

    /// <summary>
    /// FormerlySerializedAs makes Unity read data saved under the name
    /// effectPictogramTransparancySprite into this field, so assets that use that name keep their
    /// sprite.
    /// </summary>
    [FormerlySerializedAs("effectPictogramTransparancySprite")]
    [SerializeField]
    private Sprite effectPictogramTransparencySprite;

    [Header("Effects Time Settings")]
    [SerializeField]
    private float timeBeforeEndEffectToBeginFade = 3;

    [SerializeField]
    private float fadeOutEffectTime = 0.5f;

    [SerializeField]
    private float fadeInEffectTime = 0.15f;

    [Header("Inventory cell settings")]
    [SerializeField]
    private AnimationCurve inventoryCellScaleCurve;

    [SerializeField]
    private float inventoryCellScaleAmplitude = 1.2f;

    [SerializeField]
    private Sprite inventoryCellLockedSprite;

    [SerializeField]
    private Sprite inventoryCellEmptyItemSprite;

    [SerializeField]
    private Sprite inventoryCellNonSelectedOuterButtonSprite;

    [SerializeField]
    private Sprite inventoryCellSelectedOuterButtonSprite;

    [Header("Loading circle settings")]
    [SerializeField]
    private Material loadingCircleMaterial;

    public float ButtonClickDelay
    {
        get
        {
            return buttonClickDelay;
        }
    }

    public float ButtonClickDelayForActiveState
    {
        get
        {
            return buttonClickDelayForActiveState;
        }
    }


    public float LockedCellAlpha
    {
        get
        {
            return lockedCellAlpha;
        }
    }

    public Color InventoryButtonColorEmpty { get { return inventoryButtonColorEmpty; } }
    public Color InventoryButtonColorLvl1 { get { return inventoryButtonColorLvl1; } }
    public Color InventoryButtonColorLvl2 { get { return inventoryButtonColorLvl2; } }

    public Color EffectPictogramColorLvl1 { get { return effectPictogramColorLvl1; } }
    public Color EffectPictogramColorLvl2 { get { return effectPictogramColorLvl2; } }
    public Color EffectPictogramDebuffColor { get { return effectPictogramDebuffColor; } }

    public Color EffectPictogramPlaceholderColor { get { return effectPictogramPlaceholderColor; } }
    public Sprite EffectPictogramOuterPlaceholderSprite { get { return effectPictogramOuterPlaceholderSprite; } }
    public Sprite EffectPictogramOuterSprite { get { return effectPictogramOuterSprite; } }
    public Sprite EffectPictogramTransparencySprite { get { return effectPictogramTransparencySprite; } }

    public float TimeBeforeEndEffectToBeginFade { get { return timeBeforeEndEffectToBeginFade; } }
    public float FadeOutEffectTime { get { return fadeOutEffectTime; } }
    public float FadeInEffectTime { get { return fadeInEffectTime; } }

    public AnimationCurve InventoryCellScaleCurve { get { return inventoryCellScaleCurve; } }
    public float InventoryCellScaleAmplitude { get { return inventoryCellScaleAmplitude; } }
    public Sprite InventoryCellLockedSprite { get { return inventoryCellLockedSprite; } }
    public Sprite InventoryCellEmptyItemSprite { get { return inventoryCellEmptyItemSprite; } }
    public Sprite InventoryCellNonSelectedOuterButtonSprite { get { return inventoryCellNonSelectedOuterButtonSprite; } }
    public Sprite InventoryCellSelectedOuterButtonSprite { get { return inventoryCellSelectedOuterButtonSprite; } }

    public Material LoadingCircleMaterial { get { return loadingCircleMaterial; } }

    /// <summary>
    /// Levels at or below zero get the level 1 color, and every positive level gets the level 2
    /// color. Example: level 0 gives InventoryButtonColorLvl1, while levels 1 and 5 both give
    /// InventoryButtonColorLvl2.
    /// </summary>
    public Color GetItemPictogramColor(int level)
    {
        if (level <= 0)
        {
            return InventoryButtonColorLvl1;
        }
        else
        {
            return InventoryButtonColorLvl2;
        }
    }

    /// <summary>
    /// This uses the same zero threshold as GetItemPictogramColor but over the effect pictogram
    /// colors, so level -1 or 0 gives EffectPictogramColorLvl1 and any higher level gives
    /// EffectPictogramColorLvl2.
    /// </summary>
    public Color GetEffectPictogramColor(int level)
    {
        if (level <= 0)
        {
            return EffectPictogramColorLvl1;
        }
        else
        {
            return EffectPictogramColorLvl2;
        }
    }
}
