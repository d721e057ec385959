// Stand-in for the engine's UI and events (UnityEngine.UI, UnityEngine.Events), TextMesh Pro
// (TMPro) and Cinemachine: just what the game's scripts and the start call.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A toggle that is a child of a ToggleGroup turns the group's other toggles off as it turns on.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on)
                    return;
                on = value;
                if (value && transform.parent && transform.parent.GetComponent<ToggleGroup>())
                    foreach (Transform other in transform.parent.children)
                        if (other != transform)
                            other.GetComponent<Toggle>().isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
    }
}
