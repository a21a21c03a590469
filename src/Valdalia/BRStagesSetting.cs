/*
 * Stores per-stage BR properties (drop, drop spawn and food regeneration data) in an asset. In the
 * editor, OnValidate labels each stage by its number and has the stage data validate itself.
 */
using System;
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "BRStagesSettings", menuName = "Settings/BR/BRStagesSettings")]
    public class BRStagesSetting : ScriptableObject
    {
        [SerializeField]
        private BRStageProperties[] stageProperties;

        public BRStageProperties[] StageProperties => stageProperties;

        [Serializable]
        public class BRStageProperties {
            /// <summary>
            /// Hidden because OnValidate overwrites it; Unity uses it as the element's label in the
            /// inspector.
            /// </summary>
            [HideInInspector] public string name;
            public int stageNumber;
            public DropDataProperties dropData;
            public DropSpawnProperties dropSpawnData;
            public FoodRegenerationProperties foodRegenerationProperties;
        }

        /// <summary>
        /// Unity calls this when the asset is loaded or changed in the editor. dropData receives
        /// the array index, not stageNumber, so reordering stages changes what it gets. A stage
        /// with stageNumber 3 is named "Stage 3".
        /// </summary>
        private void OnValidate() {
            for (int i = 0, size = stageProperties.Length; i < size; i++) {
                BRStageProperties stage = stageProperties[i];
                stage.name = $"Stage {stage.stageNumber}";
                stage.dropSpawnData.OnValidate();
                stage.dropData.OnValidate(i);
            }
        }
    }
}
