/*
 * Resets world rotation to identity at start and every frame, cancelling rotation inherited from
 * parents.
 */
using UnityEngine;

public class RotateUIDrop : MonoBehaviour
{
	private void Start() {
		base.transform.rotation = Quaternion.identity;
	}

	private void Update() {
		base.transform.rotation = Quaternion.identity;
	}
}
