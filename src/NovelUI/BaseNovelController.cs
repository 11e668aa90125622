using System.Collections;
using System.Xml.Linq;
using Bravonex;
using Bravonex.Lib.Asset;
using NovelData;
using UnityEngine;
using UnityEngine.UI;

namespace NovelUI
{
	/// <summary>
	/// Runs the novel of the scene: shows its lines and images, counts the words read, goes on
	/// after a press, and hides the message window while the novel is paused.
	/// </summary>
	public abstract class BaseNovelController : MonoBehaviour
	{
		/// <summary>
		/// When Load is set, the next Novel scene starts from SaveSlot and clears Load.
		/// </summary>
		public static bool Load;
		public static int SaveSlot;

		[SerializeField]
		protected Text messageText;
		[SerializeField]
		protected Text speakerText;
		[SerializeField]
		protected Image cgImage;
		[SerializeField]
		protected string firstScenario = "common_01";

		bool hidden;

		public NovelManager Novel { get; private set; }

		protected abstract XElement LoadScenario(string scenarioId);

		IEnumerator Start()
		{
			Novel = new NovelManager(LoadScenario);
			Novel.OnText += ShowText;
			Novel.OnImage += ShowImage;
			NovelProceedingGatekeeper.Instance.OnProceed += Novel.Proceed;
			// One frame passes, so the scene's other parts can listen to the novel first.
			yield return null;
			if (Load)
			{
				Load = false;
				SaveManager.Instance.Load(SaveSlot, Novel.Load);
			}
			else
			{
				Novel.Start(firstScenario);
			}
		}

		void ShowText(string lineId, string speaker, string line)
		{
			messageText.text = line;
			if (speakerText != null) speakerText.text = speaker;
			SaveManager.Instance.MarkRead(lineId, line.Length);
		}

		void ShowImage(string key)
		{
			BravonexAssetManager.New(NovelConstants.Instance.AssetDownloadSourceRoot, "index.gallery.xml", manager =>
				manager.GetImage(key).Create().AddLoadCallback(sprite => cgImage.sprite = sprite));
		}

		void Update()
		{
			if (Novel == null) return;
			Novel.Tick();
			if (hidden != Novel.IsPaused)
			{
				hidden = Novel.IsPaused;
				messageText.gameObject.SetActive(!hidden);
				NovelProceedingGatekeeper.Instance.HideMessageWindow(hidden);
			}
		}
	}
}
