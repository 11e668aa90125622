using UnityEngine;

namespace ralviRen
{
    /// <summary>
    /// The UI root object of the scene, under which screens, dialogs and overlays are added.
    /// </summary>
    public static class ralviRenRoot
    {
        public const string RootName = "Canvas";

        public static GameObject Root
        {
            get
            {
                var root = GameObject.Find(RootName);
                return root != null ? root : new GameObject(RootName);
            }
        }
    }
}
