using Bolt;
using UnityEngine;

// The game's Bolt events. Create picks the receivers (everyone by default, one connection, or an entity's scripts);
// the properties carry the values; Send raises it (see Bolt.Event).

/// <summary>Server to everyone: the match starts.</summary>
public class LobbyStartMatch : Event
{
    public static LobbyStartMatch Create() => To(new LobbyStartMatch(), GlobalTargets.Everyone);
}

/// <summary>Server to everyone or one client: seconds left before the match starts.</summary>
public class LobbyStartCountdown : Event
{
    public int Time { get; set; }

    public static LobbyStartCountdown Create() => To(new LobbyStartCountdown(), GlobalTargets.Everyone);
    public static LobbyStartCountdown Create(BoltConnection connection) => To(new LobbyStartCountdown(), connection);
}

/// <summary>Server to everyone: how many players are ready in the lobby.</summary>
public class BRServerUpdatePlayersReady : Event
{
    public int PlayerReadyCount { get; set; }

    public static BRServerUpdatePlayersReady Create() => To(new BRServerUpdatePlayersReady(), GlobalTargets.Everyone);
}

/// <summary>Server to one client: its result.</summary>
public class BRPlayerGameOver : Event
{
    public int Place { get; set; }
    public bool IsDeadByPlayer { get; set; }
    public string PlayerKillerName { get; set; }
    public int TotalPlayersInGame { get; set; }
    public int Score { get; set; }

    public static BRPlayerGameOver Create(BoltConnection connection) => To(new BRPlayerGameOver(), connection);
}

/// <summary>Server to everyone or one client: the battle-royale zone is set up.</summary>
public class OnServerInitializedBRZoneManager : Event
{
    public Vector2 ZoneSize { get; set; }

    public static OnServerInitializedBRZoneManager Create() => To(new OnServerInitializedBRZoneManager(), GlobalTargets.Everyone);
    public static OnServerInitializedBRZoneManager Create(BoltConnection connection) => To(new OnServerInitializedBRZoneManager(), connection);
}

/// <summary>Server to everyone or one client: the next zone and the wait before it moves.</summary>
public class OnServerSetWaitingForZoneMovingState : Event
{
    public Vector2 NewCenter { get; set; }
    public float NewRadius { get; set; }
    public float TimeToStartMovingZone { get; set; }
    public int ZoneNumber { get; set; }

    public static OnServerSetWaitingForZoneMovingState Create() => To(new OnServerSetWaitingForZoneMovingState(), GlobalTargets.Everyone);
    public static OnServerSetWaitingForZoneMovingState Create(BoltConnection connection) => To(new OnServerSetWaitingForZoneMovingState(), connection);
}

/// <summary>Server to everyone or one client: the zone is moving.</summary>
public class OnServerSetMovingZoneState : Event
{
    public float TimeOfMovingZone { get; set; }

    public static OnServerSetMovingZoneState Create() => To(new OnServerSetMovingZoneState(), GlobalTargets.Everyone);
    public static OnServerSetMovingZoneState Create(BoltConnection connection) => To(new OnServerSetMovingZoneState(), connection);
}

/// <summary>Server to a rejoined client: the current zone.</summary>
public class OnServerSetBRZoneForReconnectedPlayer : Event
{
    public Vector2 CurrentCenter { get; set; }
    public float CurrentRadius { get; set; }

    public static OnServerSetBRZoneForReconnectedPlayer Create(BoltConnection connection) => To(new OnServerSetBRZoneForReconnectedPlayer(), connection);
}

/// <summary>Client to server: split pressed.</summary>
public class OnClientPressedSplitButton : Event
{
    public int PlayerId { get; set; }

    public static OnClientPressedSplitButton Create() => To(new OnClientPressedSplitButton(), GlobalTargets.Everyone);
}

/// <summary>Client to server: an inventory item used.</summary>
public class OnClientUsedItem : Event
{
    public int ItemIndex { get; set; }

    public static OnClientUsedItem Create() => To(new OnClientUsedItem(), GlobalTargets.Everyone);
}

/// <summary>Client to server: a buffered item used.</summary>
public class OnClientUsedBufferItem : Event
{
    public int BufferItemIndex { get; set; }

    public static OnClientUsedBufferItem Create(ReliabilityModes reliability) => To(new OnClientUsedBufferItem(), GlobalTargets.Everyone);
}

/// <summary>Client to server: the player leaves (an ExitGameStatus value).</summary>
public class ClientLeaveGame : Event
{
    public int LeaveStatus { get; set; }

    public static ClientLeaveGame Create() => To(new ClientLeaveGame(), GlobalTargets.Everyone);
}

/// <summary>Client to server: its camera's view.</summary>
public class ClientCameraParametersEvent : Event
{
    public float BorderInUnits { get; set; }
    public float CameraAspectRatio { get; set; }

    public static ClientCameraParametersEvent Create(GlobalTargets targets) => To(new ClientCameraParametersEvent(), targets);
}

/// <summary>Server to everyone: a drop is coming.</summary>
public class DropAlertEvent : Event
{
    public Vector2 Position { get; set; }
    public float Time { get; set; }
    public float Radius { get; set; }
    public Vector2 DropPosition { get; set; }

    public static DropAlertEvent Create() => To(new DropAlertEvent(), GlobalTargets.Everyone);
}

/// <summary>Server to one client: it started opening a drop.</summary>
public class DropStartOpenningEvent : Event
{
    public BoltEntity DropEntity { get; set; }
    public float OpenTime { get; set; }

    public static DropStartOpenningEvent Create(BoltConnection connection) => To(new DropStartOpenningEvent(), connection);
}

/// <summary>Server to one client: it stopped opening a drop.</summary>
public class DropStopOpenningEvent : Event
{
    public BoltEntity Entity { get; set; }

    public static DropStopOpenningEvent Create(BoltConnection connection) => To(new DropStopOpenningEvent(), connection);
}

/// <summary>Server to everyone: the top four and the number of players.</summary>
public class LeaderboardUpdateEvent : Event
{
    public string FirstName { get; set; }
    public string SecondName { get; set; }
    public string ThirdName { get; set; }
    public string FourthName { get; set; }
    public float FirstScore { get; set; }
    public float SecondScore { get; set; }
    public float ThirdScore { get; set; }
    public float FourthScore { get; set; }
    public int FirstId { get; set; }
    public int SecondId { get; set; }
    public int ThirdId { get; set; }
    public int FourthId { get; set; }
    public int TotalPlayersCount { get; set; }

    public static LeaderboardUpdateEvent Create(ReliabilityModes reliability) => To(new LeaderboardUpdateEvent(), GlobalTargets.Everyone);
}

/// <summary>Server to one client: an effect turned on (IsEffectActive 1) or off (0).</summary>
public class OnServerActivateEffect : Event
{
    public int EffectLocalId { get; set; }
    public int IsEffectActive { get; set; }

    public static OnServerActivateEffect Create(BoltConnection connection) => To(new OnServerActivateEffect(), connection);
}

/// <summary>Server to one client: one hit of damage.</summary>
public class ApplySingleDamageSignalization : Event
{
    public static ApplySingleDamageSignalization Create(BoltConnection connection, ReliabilityModes reliability) => To(new ApplySingleDamageSignalization(), connection);
}

/// <summary>Server to one client: continuous damage starts.</summary>
public class StartDamageSignalization : Event
{
    public static StartDamageSignalization Create(BoltConnection connection) => To(new StartDamageSignalization(), connection);
}

/// <summary>Server to one client: continuous damage stops.</summary>
public class StopDamageSignalization : Event
{
    public static StopDamageSignalization Create(BoltConnection connection) => To(new StopDamageSignalization(), connection);
}

/// <summary>On a player body, to everyone: the body was killed.</summary>
public class OnBodyKilled : Event
{
    public static OnBodyKilled Create(BoltEntity entity) => To(new OnBodyKilled(), entity);
}

/// <summary>On a player body, to everyone: play a sound (a SoundType.SFX value) at Owner.</summary>
public class OnPlayAudioEvent : Event
{
    public int SfxKey { get; set; }
    public BoltEntity Owner { get; set; }

    public static OnPlayAudioEvent Create(BoltEntity entity) => To(new OnPlayAudioEvent(), entity);
}
