/*
 * Each concrete state keeps its scalars in private fields, and every setter goes through
 * NetworkState.Set with the property's name. Nested data and arrays are built once and exposed
 * through get-only properties. The interfaces expose scalars with get and set, and nested or
 * transform data with get only. IDropState and ISpawnableObjectState declare no members.
 */
using Bolt;

/// <summary>
/// The game's Bolt entity states: each interface is what an EntityBehaviour&lt;T&gt; sees as its state, each class is the
/// concrete state Bolt creates for it (a state no script reads has none). A property set to a new value fires the
/// callbacks added for its name.
/// </summary>
public interface IPlayerState : IState
{
    InventoryData InventoryData { get; }
    NetworkArray_Objects<InventoryCellData> InventoryCells { get; }
    PlayerEffectsData PlayerEffectsData { get; }
    LeaderboardData LeaderboardData { get; }
    int MergeTime { get; set; }
}

public class PlayerState : NetworkState, IPlayerState
{
    /// <summary>
    /// This is the fixed length of every player's inventory array, so valid cell indices run from 0
    /// to 3.
    /// </summary>
    private const int InventoryCellsCount = 4;

    private int mergeTime;

    /// <summary>
    /// The children and the array are built here, so they exist before any script reads the state.
    /// Each is given its property name, and the array also gets this state as its owner.
    /// </summary>
    public PlayerState()
    {
        InventoryData = Child(new InventoryData(), nameof(InventoryData));
        InventoryCells = new NetworkArray_Objects<InventoryCellData>(this, nameof(InventoryCells), InventoryCellsCount);
        PlayerEffectsData = Child(new PlayerEffectsData(), nameof(PlayerEffectsData));
        LeaderboardData = Child(new LeaderboardData(), nameof(LeaderboardData));
    }

    public InventoryData InventoryData { get; }
    public NetworkArray_Objects<InventoryCellData> InventoryCells { get; }
    public PlayerEffectsData PlayerEffectsData { get; }
    public LeaderboardData LeaderboardData { get; }

    public int MergeTime
    {
        get => mergeTime;
        // The name given to Set comes from nameof. Renaming the property therefore also changes
        // the name that callbacks must be added under.
        set => Set(ref mergeTime, value, nameof(MergeTime));
    }
}

public interface IPlayerBodyState : IState
{
    NetworkTransform Transform { get; }
    float Size { get; set; }
    bool IsBodyReconnected { get; set; }
}

public class PlayerBodyState : NetworkState, IPlayerBodyState
{
    private float size;
    private bool isBodyReconnected;

    /// <summary>
    /// The transform is created per instance and never replaced, so it bypasses Set. Its own
    /// changes are not reported under the name Transform here.
    /// </summary>
    public NetworkTransform Transform { get; } = new NetworkTransform();

    public float Size
    {
        get => size;
        set => Set(ref size, value, nameof(Size));
    }

    public bool IsBodyReconnected
    {
        get => isBodyReconnected;
        set => Set(ref isBodyReconnected, value, nameof(IsBodyReconnected));
    }
}

public interface IPlayerPieceBodyState : IState
{
    NetworkTransform Transform { get; }
}

public class PlayerPieceBodyState : NetworkState, IPlayerPieceBodyState
{
    public NetworkTransform Transform { get; } = new NetworkTransform();
}

/// <summary>The 64-bit mask of eaten food units, split in two ints.</summary>
public interface IFoodQuadState : IState
{
    int LowActiveBitMask { get; set; }
    int HighActiveBitMask { get; set; }
}

public class FoodQuadState : NetworkState, IFoodQuadState
{
    private int lowActiveBitMask;
    private int highActiveBitMask;

    /// <summary>
    /// The two halves are set independently. Changing both fires two separate callbacks, and a
    /// callback on the first can observe the other half still holding its old value.
    /// </summary>
    public int LowActiveBitMask
    {
        get => lowActiveBitMask;
        set => Set(ref lowActiveBitMask, value, nameof(LowActiveBitMask));
    }

    public int HighActiveBitMask
    {
        get => highActiveBitMask;
        set => Set(ref highActiveBitMask, value, nameof(HighActiveBitMask));
    }
}

public interface IDropState : IState
{
}

public interface IBushState : IState
{
    float Size { get; set; }
}

public class BushState : NetworkState, IBushState
{
    private float size;

    public float Size
    {
        get => size;
        set => Set(ref size, value, nameof(Size));
    }
}

public interface IBulletBodyState : IState
{
    float Size { get; set; }
    NetworkTransform Transform { get; }
}

public class BulletBodyState : NetworkState, IBulletBodyState
{
    private float size;

    public float Size
    {
        get => size;
        set => Set(ref size, value, nameof(Size));
    }

    public NetworkTransform Transform { get; } = new NetworkTransform();
}

public interface ITrapState : IState
{
    NetworkTransform Transform { get; }
    int OwnerId { get; set; }
}

public class TrapState : NetworkState, ITrapState
{
    private int ownerId;

    public NetworkTransform Transform { get; } = new NetworkTransform();

    public int OwnerId
    {
        get => ownerId;
        set => Set(ref ownerId, value, nameof(OwnerId));
    }
}

public interface ISpawnableObjectState : IState
{
}

/// <summary>
/// This follows the same pattern as the other states: a get-only transform plus one scalar set
/// through Set.
/// </summary>
public interface IServerEffectVFX : IState
{
    NetworkTransform Transform { get; }
    float Scale { get; set; }
}

public class ServerEffectVFX : NetworkState, IServerEffectVFX
{
    private float scale;

    public NetworkTransform Transform { get; } = new NetworkTransform();

    public float Scale
    {
        get => scale;
        set => Set(ref scale, value, nameof(Scale));
    }
}
