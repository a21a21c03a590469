/*
 * Stores two prefabs assigned in the inspector: the object for a spawn zone and the Image for a
 * timer bar, both exposed read-only.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "DropClientAsset", menuName = "Settings/DropClientAsset")]
public class DropClientAsset : ScriptableObject
{
    private const string ObjectTag = "DropClientAsset";

    [Header("Zone spawn prefab")]
    [SerializeField]
    private GameObject spawnArea;

    [Header("Open timer prefab")]
    [SerializeField]
    private Image movingBarImage;

    public GameObject SpawnArea { get { return spawnArea; } }

    public Image MovingBarImage { get { return movingBarImage; } }
}
