using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace LanmeTia.GameObjects
{
	public static class Extensions
	{
        /// <summary>
        /// Gets all component of type T in the child that is named
        /// 名前がgameObjectNameに一致する子ゲームオブジェクトから
        /// コンポーネントを取得する
        /// </summary>
        /// <returns>The components in children.</returns>
        /// <param name="gameObject">Game object.</param>
        /// <param name="gameObjectName">Game object name.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static IEnumerable<T> GetComponentsInChildren<T>(this GameObject gameObject, string gameObjectName) where T : Component
        {
            // Only the component's object name must match; matches at any depth, including the
            // object itself, are returned.
            return gameObject.GetComponentsInChildren<T>().Where(cmp => cmp.name == gameObjectName);
        }

        public static IEnumerable<T> GetComponentsInChildren<T>(this Component component, string gameObjectName) where T : Component
        {
            return component.GetComponentsInChildren<T>().Where(cmp => cmp.name == gameObjectName);
        }
	}
}
