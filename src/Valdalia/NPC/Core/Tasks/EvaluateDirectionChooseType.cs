/*
 * Classifies the current perception state into a direction-choosing mode by checking whether the
 * shared safe and danger point lists are empty. It writes that mode into a shared value that other
 * tasks, such as Wander, compare against. OnAwake allocates the shared mode object and sets it to
 * None, and each update overwrites the mode.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class EvaluateDirectionChooseType : Conditional
    {
        private const string Tag = "EvaluateDirectionChooseType";

        [SerializeField] private SharedPerceptionPointList safePoints;
        [SerializeField] private SharedPerceptionPointList dangerPoints;
        [SerializeField] private SharedChoosedDirectionType sharedChoosedDirectionType;

        public override void OnAwake()
        {
            // A fresh object is assigned here, so every task holding the same shared variable
            // reads this instance; OnUpdate only changes its mode field and never replaces the
            // object.
            sharedChoosedDirectionType.Value = new ChoosedDirectionType();
            //NOTE: установка режима будет None до следующей установки режима
            sharedChoosedDirectionType.Value.ChoosedDirectionTypeMode = ChooseDirectionTypeMode.None;
        }


        public override TaskStatus OnUpdate()
        {
            ChooseMode();
            // Always returns Success; the outcome is carried by the shared mode, not by the
            // status.
            return TaskStatus.Success;
        }

        private void ChooseMode()
        {
            // Mapping: both lists non-empty gives BothDangerAndSafe and both empty gives Wander.
            // Only danger points gives OnlyDangerPoints, and only safe points gives
            // OnlySafePoints.
            bool isSafePointsExist = safePoints.Value.Count != 0;
            bool isDangerPointsExist = dangerPoints.Value.Count != 0;

            if (isSafePointsExist == true && isDangerPointsExist == true)
            {
                SetNecessaryMode(ChooseDirectionTypeMode.BothDangerAndSafe);
            }
            else if (isSafePointsExist == false && isDangerPointsExist == false)
            {
                SetNecessaryMode(ChooseDirectionTypeMode.Wander);
            }
            else if (isDangerPointsExist == true && isSafePointsExist == false)
            {
                SetNecessaryMode(ChooseDirectionTypeMode.OnlyDangerPoints);
            }
            else if (isDangerPointsExist == false && isSafePointsExist == true)
            {
                SetNecessaryMode(ChooseDirectionTypeMode.OnlySafePoints);
            }
            else
            {
                SetNecessaryMode(ChooseDirectionTypeMode.None);
            }
        }

        private void SetNecessaryMode(ChooseDirectionTypeMode chooseDirectionTypeMode)
        {
            sharedChoosedDirectionType.Value.ChoosedDirectionTypeMode = chooseDirectionTypeMode;
        }
    }
}
