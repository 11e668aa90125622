using System.IO;

namespace Bravonex
{
	public static class Utility
	{
		public const float PixelsToUnits = 100f;

		/// <summary>
		/// The path without its extension: "cg/a.png" gives "cg/a".
		/// </summary>
		public static string CutExtname(string path)
		{
			var ext = Path.GetExtension(path);
			return path.Substring(0, path.Length - ext.Length);
		}
	}
}
