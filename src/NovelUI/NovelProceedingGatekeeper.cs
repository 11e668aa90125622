using System;
using UnityEngine;

namespace NovelUI
{
	/// <summary>
	/// Takes the presses of the novel scene: one goes to OnceOnPressOverride when that is set,
	/// else the novel goes on.
	/// </summary>
	public class NovelProceedingGatekeeper : MonoBehaviour
	{
		static NovelProceedingGatekeeper instance;

		public static NovelProceedingGatekeeper Instance
		{
			get
			{
				if (instance == null) instance = new GameObject("NovelProceedingGatekeeper").AddComponent<NovelProceedingGatekeeper>();
				return instance;
			}
		}

		public Action OnceOnPressOverride;
		public Action OnProceed;
		public Action<bool> OnMessageWindowHide;

		public void Press()
		{
			if (OnceOnPressOverride != null)
			{
				var once = OnceOnPressOverride;
				OnceOnPressOverride = null;
				once();
				return;
			}
			if (OnProceed != null) OnProceed();
		}

		public void RemoveOncePress()
		{
			OnceOnPressOverride = null;
		}

		public void HideMessageWindow(bool hiding)
		{
			if (OnMessageWindowHide != null) OnMessageWindowHide(hiding);
		}
	}
}
