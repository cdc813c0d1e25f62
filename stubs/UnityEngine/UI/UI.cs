// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and Scrollbar: they hold their values and
// fire their events; a click is the host invoking Button.onClick, as the event system would.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float valueField;
        private float sizeField;

        public float value
        {
            get => valueField;
            set => valueField = Mathf.Clamp01(value);
        }

        public float size
        {
            get => sizeField;
            set => sizeField = Mathf.Clamp01(value);
        }
    }
}
