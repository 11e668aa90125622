using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace NovelData
{
	/// <summary>
	/// The player's data over Easy Save 2: the novel's save slots, jewels, the daily bonus, owned
	/// passes, the global variables and the words read. Every value is read from and written to
	/// the files at once, so it lasts across runs.
	/// </summary>
	public class SaveManager
	{
		public static readonly int AutoSaveLoadNumber = -1;
		const string PlayerFile = "player.dat";

		static SaveManager instance;
		public static SaveManager Instance
		{
			get { return instance ?? (instance = new SaveManager()); }
		}

		SaveManager()
		{
		}

		/// <summary>
		/// Raised with a slot's file name after it is written, and after a load has rebuilt the novel.
		/// </summary>
		public Action<string> OnIndividualSave;
		public Action<string> OnIndividualLoad;

		static string FileName(int slot)
		{
			return "slot" + slot + ".sav";
		}

		public void AutoSave(string data)
		{
			NoInfoSave(data, AutoSaveLoadNumber);
		}

		public void NoInfoSave(string data, int slot)
		{
			ES2.Save(data, FileName(slot) + "&tag=novel");
			if (OnIndividualSave != null) OnIndividualSave(FileName(slot));
		}

		/// <summary>
		/// Hands the slot's data to the novel's rebuild, then tells OnIndividualLoad.
		/// </summary>
		public void Load(int slot, Action<string> rebuild)
		{
			rebuild(ES2.Load<string>(FileName(slot) + "&tag=novel"));
			if (OnIndividualLoad != null) OnIndividualLoad(FileName(slot));
		}

		public bool IsIndividualDataExist(int slot)
		{
			return ES2.Exists(FileName(slot));
		}

		/// <summary>
		/// True when a slot of the player's own (zero or more) holds a save.
		/// </summary>
		public bool LoadFileExist
		{
			get
			{
				return Directory.Exists(Application.persistentDataPath)
					&& Directory.GetFiles(Application.persistentDataPath, "slot*.sav").Any(f => !Path.GetFileName(f).StartsWith("slot-"));
			}
		}

		T Get<T>(string tag, T fallback)
		{
			return ES2.Exists(PlayerFile + "&tag=" + tag) ? ES2.Load<T>(PlayerFile + "&tag=" + tag) : fallback;
		}

		void Set<T>(string tag, T value)
		{
			ES2.Save(value, PlayerFile + "&tag=" + tag);
		}

		public int CurrentLife
		{
			get { return Get("life", 0); }
		}

		public int TodaysLifeConsumption
		{
			get { return Get("consumption", 0); }
		}

		public void GainLife(int amount)
		{
			Set("life", CurrentLife + amount);
		}

		public void ConsumptLife(int amount)
		{
			Set("life", CurrentLife - amount);
			Set("consumption", TodaysLifeConsumption + amount);
		}

		public void ResetTodaysLifeConsumption()
		{
			Set("consumption", 0);
		}

		public void GainDailyBonusInLife(int amount)
		{
			GainLife(amount);
			Set("bonusDay", DateTime.Today.ToString("yyyy-MM-dd"));
		}

		/// <summary>
		/// Zero while today's bonus is due, else the time to the next local midnight.
		/// </summary>
		public TimeSpan TimeUntilNextDailyBonus
		{
			get
			{
				if (Get("bonusDay", "") != DateTime.Today.ToString("yyyy-MM-dd")) return TimeSpan.Zero;
				return DateTime.Today.AddDays(1) - DateTime.Now;
			}
		}

		public List<string> nonConsumableItems
		{
			get { return Get("items", new List<string>()); }
			set { Set("items", value); }
		}

		public byte[] GlobalVarTable
		{
			get
			{
				var text = Get<string>("globalVars", null);
				return text == null ? null : Convert.FromBase64String(text);
			}
			set { Set("globalVars", Convert.ToBase64String(value)); }
		}

		public int ReadCount()
		{
			return Get("readCount", 0);
		}

		/// <summary>
		/// Counts a line's words the first time it is read.
		/// </summary>
		public void MarkRead(string lineId, int words)
		{
			var read = Get("readLines", new List<string>());
			if (read.Contains(lineId)) return;
			read.Add(lineId);
			Set("readLines", read);
			Set("readCount", ReadCount() + words);
		}
	}
}
