using System;
using UnityEngine;
using UnityEngine.UI;

namespace ralviRen
{
    /// <summary>
    /// A dialog button made from the prefab at PrefabPath: a Button with a "Label" child.
    /// </summary>
    public class ralviRenDialogButton : MonoBehaviour
    {
        public static string PrefabPath;

        public void Set(string label, Action onClick)
        {
            GetComponentInChildren<Text>().text = label;
            GetComponent<Button>().onClick.AddListener(() => onClick());
        }
    }
}
