/*
 * Immutable record of one applied effect. LocalId selects the bit that
 * PlayerEffectsDataContainerServer sets in the effect mask, and IsPassive decides whether the
 * effect counts toward the passive-effect limit.
 */
namespace Valdalia
{
    public class EffectInfo
    {
        public EffectInfo(BaseEffect effect, int localId, float duration, bool isPassive, bool isBulletEffect)
        {
            Effect = effect;
            LocalId = localId;
            Duration = duration;
            IsPassive = isPassive;
            IsBulletEffect = isBulletEffect;
        }

        public BaseEffect Effect { get; }
        public int LocalId { get; }
        public bool IsPassive { get; }
        public bool IsBulletEffect { get; }

        public float Duration { get; }
    }
}
