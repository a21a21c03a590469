/*
 * Gives UI prefabs their own asset type with the same type-name-to-Resources-path lookup as its
 * base.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UIPrefabsDataContainer", menuName = "PrefabsContainers/UIPrefabsDataContainer")]
public class UIPrefabsDataContainer : PrefabsDataContainer { }
