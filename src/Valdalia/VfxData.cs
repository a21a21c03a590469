/*
 * Identifies a visual effect by its local id and creation time. Equality and hashing use only the
 * id, and a boxed int equal to the id also counts as equal, so two instances created at different
 * times still match.
 */
namespace Valdalia
{
    public struct VfxData
    {
        public int EffectLocalId { get; }
        public float CreationTime { get; }


        public VfxData(int effectLocalId, float creationTime)
        {
            EffectLocalId = effectLocalId;
            CreationTime = creationTime;
        }


        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is VfxData
                ? ((VfxData)obj).EffectLocalId == EffectLocalId
                : obj is int && (int)obj == EffectLocalId;
        }


        public override int GetHashCode()
        {
            return EffectLocalId.GetHashCode();
        }
    }
}
