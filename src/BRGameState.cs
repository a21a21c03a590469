/*
 * Holds only a private log tag constant and has no behaviour.
 */
using UnityEngine;

public class BRGameState : MonoBehaviour {
    private const string Tag = "BRGameState";
}
