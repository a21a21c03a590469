/*
 * Holds editor-tuned player settings in four groups: movement and magnet forces, body mass and
 * growth, shooting, and naming. Most values are serialized fields read through properties. The
 * Body group also derives DefaultMass from DefaultSize and lifts MaxFoodMass above it. That
 * derivation and the OnUpdate event both run from OnValidate, which Unity calls in the editor when
 * the asset loads or a value changes.
 */
using System;
using Valdalia.Utility;
using Valdalia.Utility.Easing;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "PlayerSettings", menuName = "Settings/PlayerSettings")]
    public class PlayerSettings : ScriptableObject
    {
        [Header("Move settings")] public Move move;
        [Header("Local Body settings")] public Body body;
        [Header("Player Actions settings")] public PlayerAction actions;
        [Header("General Settings")]
        [SerializeField]
        private General generalSettings;

        public General GeneralSettings => generalSettings;
        /// <summary>
        /// Raised from OnValidate before Body recomputes its derived values.
        /// </summary>
        public event Action OnUpdate;

        [Serializable]
        public class Move
        {
            [Header("Movement settings")]
            [Tooltip("[playerBody.AddForce(DefaultMoveForce)]")]
            [SerializeField]
            private float defaultMoveForce = 50.0f;
            [SerializeField]
            private float drag = 2.0f;
            [SerializeField]
            private Ease dragFunctionType = default;
            
            [Space] [Tooltip("Ratio between Movement and Mass")]
            [SerializeField]
            private float moveMassRatioPow = -0.43f;
            
            [Header("Bodies magnet settings")]
            [Tooltip("Distance from the center of bodies and target point for movement, in total bodies radius")]
            [Range(0, 10)]
            [SerializeField]
            private float magnetFocus = 1;
            [Tooltip("Max distance between bodies")]
            [Range(0, 50)]
            [SerializeField]
            private float maxMagnetFocusDistance = 15;

            [Header("Magnet settings")]
            [SerializeField]
            private float magnetForceMinimal = 0.1f;
            [SerializeField]
            private float magnetForceRatio = 1f;
            [SerializeField]
            private Ease magnetFunctionType = default;
            public float DefaultMoveForce => defaultMoveForce;
            public float Drag => drag;
            public Ease DragFunctionType => dragFunctionType;
            public float MagnetFocus => magnetFocus;
            public float MoveMassRatioPow => moveMassRatioPow;
            public float MaxMagnetFocusDistance => maxMagnetFocusDistance;
            public float MagnetForceMinimal => magnetForceMinimal;
            public float MagnetForceRatio => magnetForceRatio;
            public Ease MagnetFunctionType => magnetFunctionType;
        }

        [Serializable]
        public class Body
        {
            [Tooltip("Player Body Mass on Game start, is the area of a body")]
            public float DefaultMass;
            
            [Tooltip("Player Body size on Game start, in unity unit")]
            public float DefaultSize = 2.0f;
            
            [Tooltip("MaxBodies is Maximum number of Player bodies")]
            public int MaxBodies = 8;
            
            [Tooltip("MaxFoodMass is maximum Mass earned for food")]
            [Space]
            public float MaxFoodMass;
            [Tooltip("Smooth damp time for change body size")]
            [Space]
            public float SmoothDampTime = 0.2f;
            [SerializeField]
            private float timeOfSingleLive = 5.0f;
            [SerializeField]
            private float forceOfMerging = 5.0f;
            
            [Tooltip("Mass loss value each second [Mass = Mass - (Mass * LossMassRatio + DefaultLossMass) ]")]
            [Space]
            public float DefaultLossMass = 0.3f;
            [Tooltip("")]
            [Range(0f,1f)]
            [Space]
            public float LossMassRatio = 0.3f;
            
            [Tooltip("Form of bouncy size function")]
            public AnimationCurve bouncyCurve;
            [Tooltip("Dependency of bouncySize from radius of body")]
            public AnimationCurve bouncyFromNormalizedSizeCurve;
            [SerializeField]
            private AnimationCurve splitMassForceRatio = default;
            [SerializeField]
            [Header("Death Animation Settings")]
            private float deathAnimationScaleInEndValue = default;
            [SerializeField]
            private float deathAnimationTime = default;
            /// <summary>
            /// DOTween's Ease, a different type from the project Ease used by the Move group.
            /// </summary>
            [SerializeField]
            private DG.Tweening.Ease deathAnimationEase = default;
            [SerializeField]
            private ParticleSystem deathAnimationParticle = default;
            [Header("Parameters of visual body growing")]
            [Tooltip("Upper radius treshold, to disable bouncy growing")]
            [Space]
            public float BouncyGrowingTreshold = 60;
            
            [Header("Base ability settings")]
            [Tooltip("Mass loss each one second")]
            public float MassLoss = 1;
            /// <summary>
            /// A percentage, so 10 stands for a tenth of the player's mass.
            /// </summary>
            [Tooltip("Mass loss each one second in persent of player mass")]
            public float AdditionMassLossPersentOfPlayerMass = 10;
            [Tooltip("Add const speed in % at the base speed ")]
            public float SpeedAdd = 1;
            [Header("Split")]
            [SerializeField]
            private float splitForceFactor = 1f;
            [SerializeField]
            private float splitColliderDelay = 0.1f;

            public float TimeOfSingleLive => timeOfSingleLive;

            public float ForceOfMerging => forceOfMerging;

            public float SplitForceFactor => splitForceFactor;

            public float SplitColliderDelay => splitColliderDelay;

            public float DeathAnimationTime => deathAnimationTime;
            public float DeathAnimationScaleInEndValue => deathAnimationScaleInEndValue;
            public DG.Tweening.Ease DeathAnimationEase => deathAnimationEase;
            public ParticleSystem DeathAnimationParticle => deathAnimationParticle;
            /// <summary>
            /// Shifts mass so curve time 0 is the starting mass; e.g. DefaultMass 3 and mass 10
            /// evaluate the curve at 7, and masses below DefaultMass give negative times.
            /// </summary>
            public float GetSplitMassForceRatio(float mass)
            {
                mass -= DefaultMass;
                return splitMassForceRatio.Evaluate(mass);
            }

            public void Update()
            {
                // The radius is half of DefaultSize, e.g. 1 for the default 2, turned into an area
                // through CircleAreaFromRadius, in line with the tooltip that mass is area.
                DefaultMass = MathfGeometry.CircleAreaFromRadius(DefaultSize / 2f);
                // Keeps the food mass cap above the starting mass; e.g. DefaultMass 5 with
                // MaxFoodMass 2 becomes 6, while a cap of 8 stays 8.
                if (MaxFoodMass < DefaultMass)
                {
                    MaxFoodMass = DefaultMass + 1;
                }
            }
        }
        
        [Serializable]
        public class PlayerAction
        {
            [Header("Shot settings")]
            [HideInInspector]
            public float ShotRate = 1f;
            [Space]
            [SerializeField]
            private float shotForce = 25f;

            public float ShotForce => shotForce;
        }

        [Serializable]
        public class General
        {
            [SerializeField] 
            [Header("Names")]
            private string censoredPlayerName = "Unknown player";
            public string CensoredPlayerName => censoredPlayerName;
        }

        private void OnValidate()
        {
            // Listeners run first, so they see DefaultMass and MaxFoodMass from the previous
            // validation.
            OnUpdate.SafeInvoke();
            body.Update();
        }
    }
}
