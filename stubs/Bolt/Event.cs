// Stand-in for Photon Bolt: the base of the game's events and commands, and their targets.
namespace Bolt
{
    public enum GlobalTargets
    {
        Everyone,
        OnlyServer,
        OnlySelf
    }

    /// <summary>Accepted where the game passes it; in this process every event arrives.</summary>
    public enum ReliabilityModes
    {
        Unreliable,
        ReliableOrdered
    }

    /// <summary>
    /// The game's events derive from this. Send queues the event; the listeners in this process get it on the next
    /// Bolt step, a simulated remote client gets it in its inbox (see BoltSimulator).
    /// </summary>
    public abstract class Event
    {
        /// <summary>A GlobalTargets value, a BoltConnection or a BoltEntity.</summary>
        internal object Target;

        /// <summary>The connection that sent the event; null when it was raised in this process.</summary>
        public BoltConnection RaisedBy { get; internal set; }

        protected static T To<T>(T evnt, object target) where T : Event
        {
            evnt.Target = target;
            return evnt;
        }

        public void Send() => BoltNetwork.Send(this);
    }

    /// <summary>The game's input commands derive from this; QueueInput hands one to the owner's ExecuteCommand.</summary>
    public abstract class Command
    {
    }
}
