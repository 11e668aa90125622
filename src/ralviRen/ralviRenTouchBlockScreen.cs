using UnityEngine;
using UnityEngine.UI;

namespace ralviRen
{
    /// <summary>
    /// A full-screen object on top of the root that takes every touch; OnClick tells of them.
    /// </summary>
    public class ralviRenTouchBlockScreen : MonoBehaviour
    {
        public Button.ButtonClickedEvent OnClick
        {
            get { return GetComponent<Button>().onClick; }
        }

        public static GameObject Create(GameObject root)
        {
            return Create(root, new Color(0f, 0f, 0f, 0.5f));
        }

        public static GameObject Create(GameObject root, Color color)
        {
            var screen = new GameObject("TouchBlockScreen");
            screen.transform.SetParent(root.transform);
            screen.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            screen.AddComponent<Image>().color = color;
            screen.AddComponent<Button>();
            screen.AddComponent<ralviRenTouchBlockScreen>();
            return screen;
        }

        /// <summary>
        /// A clear screen on the root, blocking touches until it is destroyed.
        /// </summary>
        public static GameObject Block()
        {
            return Create(ralviRenRoot.Root, Color.clear);
        }
    }
}
