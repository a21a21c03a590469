// Stand-in for Photon Bolt: the networked entity component, with its owner, controller, scope and queued input.
using System;
using System.Collections.Generic;
using System.Linq;
using Bolt;
using UnityEngine;

public class BoltEntity : MonoBehaviour
{
    private static readonly Dictionary<Type, Type> stateClasses = new Dictionary<Type, Type>();

    private readonly HashSet<BoltConnection> inScope = new HashSet<BoltConnection>();
    private readonly Queue<Command> input = new Queue<Command>();
    private readonly List<Command> sentInput = new List<Command>();
    private IState state;

    public bool isAttached { get; private set; }

    /// <summary>True where the entity was instantiated; false for an entity a client got from its server.</summary>
    public bool isOwner { get; private set; }

    /// <summary>True on the client that was given control of the entity (see BoltSimulator.Replicate).</summary>
    public bool hasControl { get; private set; }

    public IProtocolToken attachToken { get; private set; }

    internal BoltConnection Controller { get; private set; }

    public bool IsController(BoltConnection connection) => connection != null && Controller == connection;

    public void AssignControl(BoltConnection connection)
    {
        Controller = connection;
        inScope.Add(connection);
    }

    public void SetScope(BoltConnection connection, bool inScope)
    {
        if (inScope)
        {
            this.inScope.Add(connection);
        }
        else
        {
            this.inScope.Remove(connection);
        }
    }

    /// <summary>No state is replicated in this process, so an idle connection misses nothing.</summary>
    public void Idle(BoltConnection connection, bool idle)
    {
    }

    /// <summary>
    /// ExecuteCommand gets the command on the next fixed step: the owner's, and on a controlling client its own
    /// (the command is also sent to the server).
    /// </summary>
    public void QueueInput(Command command) => input.Enqueue(command);

    /// <summary>The commands a controlling client sent to the server, oldest first.</summary>
    internal IReadOnlyList<Command> SentInput => sentInput;

    internal bool IsInScope(BoltConnection connection) => inScope.Contains(connection);

    internal void Forget(BoltConnection connection)
    {
        if (Controller == connection)
        {
            Controller = null;
        }

        inScope.Remove(connection);
    }

    internal IState GetState(Type stateInterface)
    {
        if (state == null)
        {
            state = (IState)Activator.CreateInstance(StateClass(stateInterface));
        }
        else if (!stateInterface.IsInstanceOfType(state))
        {
            throw new InvalidOperationException($"BoltEntity {name}: state is {state.GetType().Name}, not {stateInterface.Name}");
        }

        return state;
    }

    internal EntityBehaviour[] Behaviours => GetComponentsInChildren<EntityBehaviour>();

    internal void AttachEntity(IProtocolToken token, bool owned, bool controlled)
    {
        attachToken = token;
        isOwner = owned;
        hasControl = controlled;
        isAttached = true;
        foreach (var behaviour in Behaviours)
        {
            EngineLoop.Run(behaviour.Attached);
        }
    }

    internal void DetachEntity()
    {
        if (!isAttached)
        {
            return;
        }

        isAttached = false;
        BoltNetwork.RemoveEntity(this);
        foreach (var behaviour in Behaviours)
        {
            EngineLoop.Run(behaviour.Detached);
        }
    }

    /// <summary>One step: the controller's SimulateController, the queued commands, the owner's SimulateOwner.</summary>
    internal void Simulate()
    {
        var behaviours = Behaviours;
        if (hasControl)
        {
            foreach (var behaviour in behaviours)
            {
                EngineLoop.Run(behaviour.SimulateController);
            }
        }

        while (input.Count > 0)
        {
            var command = input.Dequeue();
            if (!isOwner)
            {
                sentInput.Add(command);
            }

            foreach (var behaviour in behaviours)
            {
                EngineLoop.Run(() => behaviour.ExecuteCommand(command, false));
            }
        }

        foreach (var behaviour in behaviours)
        {
            if (isAttached && isOwner)
            {
                EngineLoop.Run(behaviour.SimulateOwner);
            }
        }
    }

    private void OnDestroy() => DetachEntity();

    private static Type StateClass(Type stateInterface)
    {
        if (!stateClasses.TryGetValue(stateInterface, out var type))
        {
            type = stateInterface.Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(NetworkState).IsAssignableFrom(t) && stateInterface.IsAssignableFrom(t))
                   ?? throw new InvalidOperationException($"Bolt: no state class implements {stateInterface.Name}");
            stateClasses[stateInterface] = type;
        }

        return type;
    }
}
