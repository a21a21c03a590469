// Stand-in for Photon Bolt: the id of a networked prefab.
using System;

namespace Bolt
{
    /// <summary>
    /// BoltNetwork.Instantiate loads the prefab from Resources at "BoltPrefabs/&lt;Name&gt;"; without that file the
    /// engine's placeholder prefab carrying RootComponent stands in.
    /// </summary>
    public struct PrefabId
    {
        internal readonly string Name;
        internal readonly Type RootComponent;

        public PrefabId(string name, Type rootComponent)
        {
            Name = name;
            RootComponent = rootComponent;
        }

        internal string ResourcePath => "BoltPrefabs/" + Name;
    }
}
