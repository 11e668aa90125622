/*
 * Caches values loaded by a caller-supplied function and evicts the least recently used entries
 * when their summed size exceeds CacheLimit. Each Get stamps its entry with an increasing access
 * counter. Trim subtracts the smallest stamp from the counter and from every entry, then releases
 * the entries that reach zero. It repeats until the total fits or only one entry is left. Clear
 * releases every value and resets the counter and size.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace LanmeTia.Caching
{
    public class LruCache<TKey, T> : ICache<TKey, T>
    {
        private Dictionary<TKey, Container> cachedData = new Dictionary<TKey, Container>();
        private Func<TKey, T> Load {get; set;}
        private Action<T> Release {get; set;}
        private Func<T, UInt64> GetSize {get; set;}

        private uint counter = 0;
        private UInt64 totalSize = 0;
        /// <summary>
        /// Starts at 0, so until CacheLimit is set each Get drops all entries but the one it returns.
        /// </summary>
        private UInt64 cacheLimit;

        public LruCache(Func<TKey, T> load, Action<T> release, Func<T, UInt64> getSize)
        {
            this.Load = load;
            this.Release = release;
            this.GetSize = getSize;
        }

        public T Get(TKey key)
        {
            if (this.cachedData.ContainsKey(key)) {
                var item = this.cachedData[key];
                // A hit only restamps the entry; size and eviction stay unchanged.
                item.lastAccess = counter++;
                return item.data;
            }

            var data = this.Load(key);
            var container = new Container();
            container.lastAccess = counter++;
            container.size = this.GetSize(data);
            container.data = data;
            CacheReplace(key, container);
            return data;
        }

        void CacheReplace(TKey key, Container c)
        {
            // This is reached only on a miss, so the key is new and its size is added exactly
            // once.
            this.cachedData[key] = c;
            this.totalSize += c.size;
            if (this.totalSize > this.cacheLimit) {
                Trim();
            }
        }

        void Trim()
        {
            // Example: stamps 3, 5 and 7 with counter 8 give min 3. The stamps become 0, 2 and 4,
            // the counter becomes 5, and the first entry is released.
            while (this.totalSize > this.cacheLimit && this.cachedData.Count > 1) {
                uint min = cachedData.Min(p => p.Value.lastAccess);
                // Rebasing keeps stamps small and preserves their order relative to new accesses.
                counter -= min;
                
                List<TKey> removeItems = new List<TKey> ();
                // 最終アクセスが終わっている（0になってる）ものを削除する
                foreach (var kv in this.cachedData) {
                    var e = kv.Value;
                    if ((e.lastAccess -= min) == 0) {                        
                        this.Release(kv.Value.data);
                        removeItems.Add (kv.Key);
                        this.totalSize -= kv.Value.size;
                    }
                }

                foreach (var k in removeItems) {
                    this.cachedData.Remove (k);
                }
            }
        }

        public UInt64 CacheLimit
        {
            get {return this.cacheLimit;}
            set {
                this.cacheLimit = value;
                // Lowering the limit evicts immediately; raising it never reloads anything.
                if (this.totalSize > this.cacheLimit) {
                    Trim();
                }
            }
        }

        public void Clear()
        {
            foreach (var kv in this.cachedData) {
                this.Release(kv.Value.data);
            }
            this.cachedData.Clear();
            this.counter = 0;
            this.totalSize = 0;            
        }

        class Container
        {
            public T data;
            public uint lastAccess;
            public UInt64 size;
        }
    }
}
