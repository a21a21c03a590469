/*
 * Asset supplying the 2D physics material for player bodies and the danger checker prefab, both
 * assigned in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "PhysicsSettings", menuName = "Settings/Physics/PhysicsSettings")]
    public class PhysicsSettings : ScriptableObject {
        [SerializeField] private PhysicsMaterial2D playerBodyPhysicsMaterial;
        [SerializeField] private GameObject dangerCheckerPrefab;

        public PhysicsMaterial2D PlayerBodyPhysicsMaterial => playerBodyPhysicsMaterial;
        public GameObject DangerCheckerPrefab => dangerCheckerPrefab;
    }
}
