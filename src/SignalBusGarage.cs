/*
 * Exposes the Zenject-injected SignalBus statically; it is null until the constructor runs.
 */
using Zenject;

public class SignalBusGarage
{
    static SignalBus signalBus;

    [Inject]
    public SignalBusGarage(SignalBus bus)
    {
        signalBus = bus;
    }

    public static SignalBus SignalBus => signalBus;
}
