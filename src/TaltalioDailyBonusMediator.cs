/*
 * Grants the daily jewel bonus when it is due. It blocks touches, sends the amount to the server,
 * and removes the block when the reply comes. If the server time is within an hour of device time,
 * it credits the jewels, resets today's consumption and shows a gain dialog. Each path ends in
 * Close, including the dialog's close.
 */
using System;
using UnityEngine;
using LanmeTia.Json;
using NovelData;
using LanmeTia.Networking;
using ralviRen;

public class TaltalioDailyBonusMediator : MonoBehaviour {
	[SerializeField]
	GameObject jewelGainDialogPrefab;
		public Action onFinished;

	void Start () {
		if (SaveManager.Instance.TimeUntilNextDailyBonus != TimeSpan.Zero) {
			Close ();
			return;
		}
		// The bonus is today's consumption capped by DailyJewelRecoverLimit. For example, a limit
		// of 5 with consumption 8 gives 5, and consumption 3 gives 3.
		int gainingJewel = Mathf.Min(TaltalioConstants.Instance.DailyJewelRecoverLimit, SaveManager.Instance.TodaysLifeConsumption);
		GameObject touchBlock = ralviRenTouchBlockScreen.Create(ralviRenRoot.Root, Color.clear);
		NovelAPI.SendDailyCheck (gainingJewel, (DataDefault s) => {
			Destroy(touchBlock);
			DateTime serverTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(s.unixtime);
			DateTime deviceTime = DateTime.Now.ToUniversalTime();
			// This is the absolute gap between the device and server clocks. More than one hour
			// closes without crediting anything.
			var timeDiff = deviceTime > serverTime ? deviceTime - serverTime : serverTime - deviceTime;
			if (timeDiff.TotalHours > 1) {
					Close ();
					return;
			}
			SaveManager.Instance.GainDailyBonusInLife(gainingJewel);
			SaveManager.Instance.ResetTodaysLifeConsumption();

			var dialog = ralviRen.ralviRenTools.AddChild(ralviRenRoot.Root, jewelGainDialogPrefab).GetComponent<JewelGainDialog>();
			dialog.SetJewel(gainingJewel);
			dialog.GetComponent<TaltalioDialogBase>().OnClose = () => Close ();
		}, error => {
			Destroy(touchBlock);
			new ralviRenDialogBuilder().SetTitle("Error").SetBody(error).AddButton("OK", () => {
				Close ();
				return true; }).Build();
		});
	}

	private void Close() {
		Destroy (gameObject);
		if (onFinished != null) onFinished ();
	}
}
