// Stand-in for the Unity engine: art assets (sprites, materials, fonts, audio clips) as plain holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => _properties[name] = value;

        public void SetVector(string name, Vector4 value) => _properties[name] = value;

        /// <summary>
        /// Nothing here stores a Color, so this gives white; Unity reads the shader's property.
        /// </summary>
        public Color GetColor(string name) => _properties.TryGetValue(name, out var c) && c is Color color ? color : Color.white;
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
        [SerializeField] internal float Length;

        public float length => Length;
    }

    public enum FontStyle
    {
    }
}
