/*
 * Creates a given number of passive pictogram cells with a time factor for positive effects, and
 * adds or removes one pictogram per effect.
 */
namespace Valdalia
{
    public interface IEffectsPictogramsView
    {
        void InstantiatePassivePictogramCells(int cellsCount, float positiveEffectsTimeFactor);

        void AddEffectPictogram(BaseEffectData baseEffectData, bool isEffectInUse);

        void RemoveEffectPictogram(BaseEffectData baseEffectData);
    }
}
