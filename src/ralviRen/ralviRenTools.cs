using UnityEngine;

namespace ralviRen
{
    public static class ralviRenTools
    {
        /// <summary>
        /// Instantiates the prefab under the parent and returns the new object.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            return Object.Instantiate(prefab, parent.transform);
        }
    }
}
