/*
 * A cache read by key, with a settable limit and clearing.
 */
using System;

namespace LanmeTia.Caching
{
	public interface ICache<TKey, T>
	{
		T Get(TKey key);
		UInt64 CacheLimit { get; set; }
		void Clear();
	}
}
