/*
 * Rates another player's body as a target for an NPC, reading every level from that NPC's priority
 * settings. The checks run in a fixed order. The NPC's own body and an invisible body are neutral.
 * A body that the NPC's largest body is not larger than, or an aggressive one, is dangerous. Any
 * other body is prey, raised to split-prey when a split could catch it. The split check keeps its
 * cooldown on this provider, so every NPC that queries this body shares it.
 */
using UnityEngine;
using Valdalia.NPC;
using Valdalia.Settings;
using Valdalia.HoldOn;

namespace Valdalia.NPC.Core
{
    public class PlayerBodyPriorityProvider : MonoBehaviour, IPriorityProvider
    {
        private const float PreyDistance = 15f;

        private ValdaliaPlayer valdaliaPlayer;

        private IPlayerBody playerBody;
        private float timeForNextSplit;

        private void Start()
        {
            playerBody = GetComponent<IPlayerBody>();
        }

        public int GetPriority(NpcAgent npcAgent)
        {
            NpcPriorityLevelsSettings priorityLevels = npcAgent.NpcPriorityLevelsSettings;

            if (valdaliaPlayer.UserData.Id == npcAgent.ValdaliaPlayer.UserData.Id)
            {
                return priorityLevels.NeutralPointInfo.Priority;
            }

            IPlayerBody npcPlayerBody = npcAgent.GetLargestBody();

            PlayerEffects playerEffects = valdaliaPlayer.PlayerEffects;
            bool isNpcBodyLarger = BodyIntersection.IsFirstBodyLargerSecond(npcPlayerBody, playerBody);

            if (playerEffects.IsInvisible)
            {
                return priorityLevels.NeutralPointInfo.Priority;
            }
            if (!isNpcBodyLarger || playerEffects.IsAgressive )
            {
                return priorityLevels.DangerBodyPriorityInfo.Priority;
            }
            if (IsPreyBodyIsCanBeEatBySplit(npcPlayerBody, npcAgent))
            {
                return priorityLevels.SplitPreyBodyPriorityInfo.Priority;
            }

            return priorityLevels.PreyBodyPriorityInfo.Priority;
        }

        /// <summary>
        /// Must run before GetPriority, which reads valdaliaPlayer; it also replaces the body found
        /// in Start.
        /// </summary>
        public void Setup(ValdaliaPlayer valdaliaPlayer, IPlayerBody playerBody)
        {
            this.valdaliaPlayer = valdaliaPlayer;
            this.playerBody = playerBody;
        }

        private bool IsPreyBodyIsCanBeEatBySplit(IPlayerBody npcPlayerBody, NpcAgent npcAgent)
        {
            if (Time.time > timeForNextSplit && npcAgent.ValdaliaPlayer.PlayerBodyContainer.BodyCount < 3)
            {
                float distance = Vector2.Distance(npcPlayerBody.Position, playerBody.Position);
                float massRatio = (playerBody.MassValue / npcPlayerBody.MassValue);

                // Example: a target mass of 40 against an NPC mass of 100 gives 0.4, inside the
                // exclusive 0.3 to 0.45 window; a success starts the SplitTimeDelay cooldown.
                if (massRatio < 0.45 && massRatio > 0.3 && distance < (npcPlayerBody.Radius + npcAgent.NpcSettings.SplitPreyDistance))
                {
                    timeForNextSplit = Time.time + npcAgent.NpcSettings.SplitTimeDelay;
                    return true;
                }

                return false;
            }

            return false;
        }
    }
}
