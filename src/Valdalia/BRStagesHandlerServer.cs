/*
 * Tracks the current match stage number and pushes the settings for that stage into the shared
 * drop, drop-spawn and food-regeneration settings objects. SetStages jumps straight to a stage,
 * IncreaseStage advances by one, and both reapply the data for the resulting stage.
 */
using Valdalia.Networking;

namespace Valdalia
{
    public class BRStagesHandlerServer
    {
        public int CurrentNumberStages => currentNubmerStages;
        
        private int currentNubmerStages;
        private DropData dropData;
        private DropSpawnSettings dropSpawnSettings;
        private BRStagesSetting stagesSetting;
        private FoodRegenerationSettings foodRegenerationSettings;
        
        public BRStagesHandlerServer(DropData dropData, DropSpawnSettings dropSpawnSettings, BRStagesSetting stagesSetting, FoodRegenerationSettings foodRegenerationSettings)
        {
            this.dropData = dropData;
            this.dropSpawnSettings = dropSpawnSettings;
            this.stagesSetting = stagesSetting;
            this.foodRegenerationSettings = foodRegenerationSettings;
        }
        
        public void SetStages(int stage)
        {
            currentNubmerStages = stage;
            SetData();
        }
        
        public void IncreaseStage()
        {
            currentNubmerStages += 1;
            SetData();
        }
        
        /// <summary>
        /// The first entry whose stageNumber equals the current stage wins. If no entry matches,
        /// the previously applied data stays in effect.
        /// </summary>
        private void SetData()
        {
            foreach (var p in stagesSetting.StageProperties)
            {
                if (currentNubmerStages == p.stageNumber)
                {
                    dropData.SetData(p.dropData);
                    dropSpawnSettings.SetDataServer(p.dropSpawnData);
                    foodRegenerationSettings.SetData(p.foodRegenerationProperties);
                    break;
                }
            }
        }
    }
}
