// Stand-in for the Unity engine: AudioSource, playing state only.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
    }
}
