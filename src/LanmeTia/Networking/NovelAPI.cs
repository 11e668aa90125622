/*
 * Sends GET requests to the server root from NovelConstants and maps each JSON answer to a typed
 * object. The public calls build a query, and Send runs Request as a coroutine on the dispatcher.
 * Request waits for the download, then calls just one of error, with the transport or JSON
 * message, or ok, with the data.
 */
using System;
using System.Collections;
using LanmeTia.Json;
using LitJson;
using UnityEngine;

namespace LanmeTia.Networking
{
	/// <summary>
	/// Requests to the game's server at NovelConstants.ApiRoot, run as coroutines on the dispatcher.
	/// </summary>
	public static class NovelAPI
	{
		public static DataStart CachedDataStart { get; private set; }

		public static void SendStart(string lang, Action<DataStart> ok, Action<string> error)
		{
			Send<DataStart>("start?lang=" + Uri.EscapeDataString(lang), data =>
			{
				// Kept before ok runs, so ok can already read CachedDataStart.
				CachedDataStart = data;
				ok(data);
			}, error);
		}

		public static void SendDailyCheck(int jewel, Action<DataDefault> ok, Action<string> error)
		{
			Send("daily_check?jewel=" + jewel, ok, error);
		}

		static void Send<T>(string query, Action<T> ok, Action<string> error)
		{
			LanmeTiaEventDispatcher.Instance.StartCoroutine(Request(NovelConstants.Instance.ApiRoot + query, ok, error));
		}

		static IEnumerator Request<T>(string url, Action<T> ok, Action<string> error)
		{
			var www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				error(www.error);
				yield break;
			}
			T data;
			try
			{
				data = JsonMapper.ToObject<T>(www.text);
			}
			catch (Exception e)
			{
				error(e.Message);
				yield break;
			}
			ok(data);
		}
	}
}
