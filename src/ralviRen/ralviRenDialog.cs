/*
 * Fills a dialog prefab's title and body texts and can switch its buttons to a horizontal layout.
 * ralviRenDialogBuilder instantiates it and adds the buttons under ButtonParent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ralviRen
{
    /// <summary>
    /// The dialog made from the prefab at ResourcePath: children "Title", "Body" and "Buttons".
    /// </summary>
    public class ralviRenDialog : MonoBehaviour
    {
        public static string ResourcePath;

        public GameObject ButtonParent
        {
            // Found by name on every read, so the prefab must keep a child called Buttons.
            get { return transform.Find("Buttons").gameObject; }
        }

        public void Set(string title, string body, bool horizontal)
        {
            SetText("Title", title);
            SetText("Body", body);
            if (horizontal)
            {
                var layout = ButtonParent.GetComponent<VerticalLayoutGroup>();
                Destroy(layout);
                ButtonParent.AddComponent<HorizontalLayoutGroup>().spacing = layout.spacing;
            }
        }

        void SetText(string child, string text)
        {
            var target = transform.Find(child).gameObject;
            target.GetComponent<Text>().text = text ?? "";
            // A null text hides its child, so a dialog without a title shows no empty title row.
            target.SetActive(text != null);
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
