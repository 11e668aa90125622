/*
 * Collects a title, a body, a button style and labelled handlers through chained setters. Build
 * then instantiates the dialog prefab under the UI root and one button prefab for each entry, in
 * the order the entries were added. A button calls its handler and closes the dialog only when the
 * handler returns true, and AddCancelButton's handler always does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ralviRen
{
    /// <summary>
    /// Builds a dialog on the root. A button's handler answers true to close the dialog.
    /// </summary>
    public class ralviRenDialogBuilder
    {
        string title;
        string body;
        bool horizontal;
        /// <summary>
        /// A list rather than a dictionary, so labels may repeat and their order is kept.
        /// </summary>
        readonly List<KeyValuePair<string, Func<bool>>> buttons = new List<KeyValuePair<string, Func<bool>>>();

        public ralviRenDialogBuilder SetTitle(string title)
        {
            this.title = title;
            return this;
        }

        public ralviRenDialogBuilder SetBody(string body)
        {
            this.body = body;
            return this;
        }

        public ralviRenDialogBuilder AddButton(string label, Func<bool> onClick)
        {
            buttons.Add(new KeyValuePair<string, Func<bool>>(label, onClick));
            return this;
        }

        public ralviRenDialogBuilder AddCancelButton(string label)
        {
            return AddButton(label, () => true);
        }

        public ralviRenDialogBuilder SetHorizontalButtonStyle()
        {
            horizontal = true;
            return this;
        }

        public ralviRenDialog Build()
        {
            // Both prefab paths are read from Resources on each Build, so ResourcePath and
            // PrefabPath must name prefabs in a Resources folder before the first Build.
            var dialog = ralviRenTools.AddChild(ralviRenRoot.Root, Resources.Load<GameObject>(ralviRenDialog.ResourcePath)).GetComponent<ralviRenDialog>();
            dialog.Set(title, body, horizontal);
            var buttonPrefab = Resources.Load<GameObject>(ralviRenDialogButton.PrefabPath);
            foreach (var button in buttons)
            {
                var onClick = button.Value;
                ralviRenTools.AddChild(dialog.ButtonParent, buttonPrefab).GetComponent<ralviRenDialogButton>().Set(button.Key, () =>
                {
                    if (onClick()) dialog.Close();
                });
            }
            return dialog;
        }
    }
}
