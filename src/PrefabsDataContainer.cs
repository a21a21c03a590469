/*
 * Maps a component type's name to a path under a Resources folder and loads the prefab from that
 * path on request, either as the component or as its GameObject. Both getters return null when the
 * type name has no entry. The map is serialized in the asset.
 */
using UnityEngine;
using SerializableCollections;

[CreateAssetMenu(fileName = "PrefabsDataContainer", menuName = "PrefabsContainers/PrefabsDataContainer")]
public class PrefabsDataContainer : ScriptableObject
{
    private const string Tag = "PrefabsDataContainer";

    //For create relative asset path
    private const string ResourcesFolderName = "Resources";

    [System.Serializable]
    public class SerializableDictionaryStringString : SerializableDictionary<string, string> {}

    [SerializeField]
    private SerializableDictionaryStringString pathDictionary = new SerializableDictionaryStringString();

    public T GetPrefab<T>() where T : MonoBehaviour
    {
        // typeof(T).ToString() yields the namespace-qualified name, so keys must include the
        // namespace.
        string componentName = typeof(T).ToString();
        if (pathDictionary.ContainsKey(componentName))
        {
            return Resources.Load<T>(pathDictionary[componentName]);
        }

        return null;
    }

    public GameObject GetGameObjectPrefab<T>() where T : MonoBehaviour
    {
        string monoScriptName = typeof(T).ToString();
        if (pathDictionary.ContainsKey(monoScriptName))
        {
            return Resources.Load<GameObject>(pathDictionary[monoScriptName]);
        }

        return null;
    }

    /// <summary>
    /// Removes everything up to and including the Resources folder and the separator after it, then
    /// cuts at the first dot. Example: Assets/Game/Resources/UI/Panel.prefab becomes UI/Panel.
    /// </summary>
    private string GetValidAssetPath(string fullPath)
    {
        string assetPath = fullPath.Remove(0, fullPath.IndexOf(ResourcesFolderName) + ResourcesFolderName.Length + 1);
        return assetPath.Remove(assetPath.IndexOf("."));
    }
}
