/*
 * Effect builder that is started, terminated and asked to create effects from signals.
 */
namespace Valdalia
{
    public interface IPlayerEffectBuilder
    {
        void Start();

        void Terminate();

        void CreateEffect(ApplyEffectSignalBase signal);
    }
}
