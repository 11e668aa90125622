/*
 * Thin static wrappers that forward existence checks, deletion, and whole-file byte reads and
 * writes to System.IO.File, passing arguments and exceptions through unchanged.
 */
using System;

namespace LanmeTia.IO
{
    /// <summary>
    /// Systemを使っているので、Monoでしか動かないのに注意
    /// 
    /// </summary>
	public static class File
	{
        public static Boolean Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        public static void Delete(string path)
        {
            System.IO.File.Delete(path);
        }

        public static Byte[] ReadAllBytes(string path)
        {
            return System.IO.File.ReadAllBytes(path);

        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            System.IO.File.WriteAllBytes(path, bytes);
        }
	}
}
