// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour script) Lifecycle.EnabledChanged(script);
            }
        }

        internal void SetEnabledQuietly(bool value) => _enabled = value;

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }
}
