// Stand-in for Unity's UI package (UnityEngine.UI and UnityEngine.EventSystems): the Text, Image and
// Toggle that the screens use, and an event system whose raycast finds the active UI elements
// whose screen rectangle holds the point. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>Host: where the element lies on the screen, in pixels (what a RectTransform gives).</summary>
        public Rect screenRect;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable()
        {
            current = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Host.SceneObjects().Where(go => go.activeInHierarchy))
                if (go.components.OfType<Graphic>().Any(g => g.enabled && g.screenRect.Contains(eventData.position)))
                    raycastResults.Add(new RaycastResult { gameObject = go });
        }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
