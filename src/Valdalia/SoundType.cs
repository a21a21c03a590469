/*
 * Holds the enum keys SoundManager uses to pick music, effect and UI sound entries from the
 * AudioSettings dictionaries.
 */
using System;

namespace Valdalia
{
    [Serializable]
    public class SoundType
    {
        public enum Music
        {
            MainMenu,
            /// <summary>
            /// InGame1 and InGame2 form SoundManager's in-game rotation and play in that order
            /// after the random start.
            /// </summary>
            InGame1,
            InGame2,
        }

        public enum SFX
        {
            GameLose,
            MagnetGrowSpeedUp,
            ResistShieldLango,
            InDangerZone,
            GameStartCounter,
            DropSpawn,
            PickUp,
            Shockwave,
            MergeAction,
            SlowTrapImpact,
            AllShots,
            Dash,
            SplitTrapImpact,
            Spilt,
            TrapsPlant,
            
            FoodEating
        }

        public enum UI
        {
            MenuClick,
            BusySlot,
            TurnSoundOnOff
        }
    }
}
