/*
 * Holds synchronized player data as NetworkObject subclasses: the inventory's selected and
 * buffered slots, each cell's item and use counts, an effect bit mask and a leaderboard position.
 * Every property setter passes its backing field, the new value and its own name, via nameof, to
 * the base Set, so renaming a property changes the name it reports.
 */
using Bolt;

/// <summary>
/// The game's Bolt state objects: nested in IPlayerState, their properties fire the callbacks of their full paths
/// (for example "InventoryData.SelectedSlotIndex", "InventoryCells[].ItemId").
/// </summary>
public class InventoryData : NetworkObject
{
    /// <summary>
    /// The fixed length of BufferedSlots, set once when the object is constructed.
    /// </summary>
    private const int BufferedSlotsCount = 4;

    private int selectedSlotIndex;

    public InventoryData()
    {
        // The array is built with this object and its property name, just as the setters pass
        // theirs, and holds BufferedSlotsCount (4) integers.
        BufferedSlots = new NetworkArray_Integer(this, nameof(BufferedSlots), BufferedSlotsCount);
    }

    public int SelectedSlotIndex
    {
        get => selectedSlotIndex;
        set => Set(ref selectedSlotIndex, value, nameof(SelectedSlotIndex));
    }

    public NetworkArray_Integer BufferedSlots { get; }
}

public class InventoryCellData : NetworkObject
{
    private int itemId;
    private int cellState;
    private int totalNumberOfUse;
    private int remainNumberOfUse;

    public int ItemId
    {
        get => itemId;
        set => Set(ref itemId, value, nameof(ItemId));
    }

    /// <summary>A PlayerInventoryCellState value.</summary>
    public int CellState
    {
        get => cellState;
        set => Set(ref cellState, value, nameof(CellState));
    }

    public int TotalNumberOfUse
    {
        get => totalNumberOfUse;
        set => Set(ref totalNumberOfUse, value, nameof(TotalNumberOfUse));
    }

    public int RemainNumberOfUse
    {
        get => remainNumberOfUse;
        set => Set(ref remainNumberOfUse, value, nameof(RemainNumberOfUse));
    }
}

public class PlayerEffectsData : NetworkObject
{
    private int effectMask;

    /// <summary>One bit per active effect, set by effect local id.</summary>
    public int EffectMask
    {
        get => effectMask;
        set => Set(ref effectMask, value, nameof(EffectMask));
    }
}

public class LeaderboardData : NetworkObject
{
    private int playerPosition;

    public int PlayerPosition
    {
        get => playerPosition;
        set => Set(ref playerPosition, value, nameof(PlayerPosition));
    }
}
