using Bolt;

/// <summary>The networked prefabs instantiated by id; each loads from Resources at "BoltPrefabs/&lt;Name&gt;".</summary>
public static class BoltPrefabs
{
    public static readonly PrefabId ValdaliaPlayer = new PrefabId(nameof(ValdaliaPlayer), typeof(Valdalia.ValdaliaPlayer));
    public static readonly PrefabId ValdaliaPlayerBody = new PrefabId(nameof(ValdaliaPlayerBody), typeof(Valdalia.PlayerBody));
    public static readonly PrefabId FoodQuad = new PrefabId(nameof(FoodQuad), typeof(Valdalia.FoodQuad));
}
