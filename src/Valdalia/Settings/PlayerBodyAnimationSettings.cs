/*
 * Inspector asset holding one AnimationCurve for the player body's mass equality effect, exposed
 * read-only.
 */
using UnityEngine;

namespace Valdalia.Settings
{
	[CreateAssetMenu(fileName = "PlayerBodyAnimationSettings", menuName = "Settings/PlayerBodyAnimationSettings")]
    public class PlayerBodyAnimationSettings : ScriptableObject
    {
        [Header("Mass Equality Effect")]
        [SerializeField] 
        private AnimationCurve massEqualityAnimationCurve;
		
		public AnimationCurve MassEqualityAnimationCurve => massEqualityAnimationCurve;        
    }
}
