/*
 * Both methods run synchronously and call OnComplete before returning. One lists the files
 * directly inside a directory; the other reads a file's length in bytes. Any exception is logged
 * and, when OnError is given, passed to it. This includes exceptions thrown by OnComplete itself.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LanmeTia.IO
{
	public static class FileUtil
	{
        public static void GetFilesAsync(string directoryPath, Action<IEnumerable<string>> OnComplete, Action<Exception> OnError)
        {
            try {
                // パスを指定してファイル一覧を取得
                string[] fs = Directory.GetFiles(directoryPath);
                OnComplete(fs);
            } catch (Exception e) {
                UnityEngine.Debug.LogException(e);
                if (OnError != null) {
                    OnError(e);
                }
            }
        }

		public static void GetSizeAsync(string fileName, Action<UInt64> OnComplete, Action<Exception> OnError)
		{
			try {
				FileInfo fi = new FileInfo(fileName);
				OnComplete((UInt64) fi.Length);
			} catch (Exception e) {
				UnityEngine.Debug.LogException(e);
				if (OnError != null) {
					OnError(e);
				}
			}
		}
	}
}
