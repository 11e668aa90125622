using UnityEngine;

namespace NovelUI
{
	public class BaseNovelController : MonoBehaviour
	{
		/// <summary>
		/// When Load is set, the next Novel scene starts from SaveSlot and clears Load.
		/// </summary>
		public static bool Load;
		public static int SaveSlot;
	}
}
