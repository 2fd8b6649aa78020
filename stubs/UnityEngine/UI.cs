// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): not Unity's code, written from
// how the game's scripts call it. Nothing is drawn: each widget keeps its values for a host to read.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
