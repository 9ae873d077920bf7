// Stand-in for the engine's Behaviour: a component that can be switched on and off. Here: enabled
// (a MonoBehaviour gets OnEnable/OnDisable through the Host) and isActiveAndEnabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && !destroyed && gameObjectValue != null) Host.Sync(mb);
            }
        }

        public bool isActiveAndEnabled => enabledValue && !destroyed && gameObjectValue != null && gameObjectValue.activeInHierarchy;
    }
}
