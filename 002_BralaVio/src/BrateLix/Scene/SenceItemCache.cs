/*
 * Two-level cache of scene objects, keyed first by ObjectGuid.Type and then by Id. Every lookup
 * goes through GetLevel2Cache, which creates an empty inner cache the first time a type is seen,
 * so ContainsItem, RemoveItem and TryGetItem also add empty per-type buckets. Unload destroys each
 * stored object and empties both levels.
 */
namespace BrateLix.Scene
{
    using System;
    using System.Collections.Generic;
    using BrateLix.Scene.Characters;
    using BrateLix.Scene.Common;

    public class SenceItemCache
    {
        /// <summary>
        /// Outer map from object type to the inner cache holding objects of that type.
        /// </summary>
        private readonly Dictionary<int, CacheL2> caches;

        public SenceItemCache()
        {
            this.caches = new Dictionary<int, CacheL2>();
        }

        public bool AddItem(SenceObject senceObject)
        {
            return false;
        }

        public bool ContainsItem(ObjectGuid guid)
        {
            CacheL2 level2Cache = this.GetLevel2Cache(guid.Type);
            return level2Cache.ContainsItem(guid.Id);
        }

        /// <summary>
        /// Never returns null: an unknown type gets a new empty inner cache.
        /// </summary>
        private CacheL2 GetLevel2Cache(int itemType)
        {
            CacheL2 cachel;
            if (this.caches.TryGetValue(itemType, out cachel))
            {
                return cachel;
            }
            if (!this.caches.TryGetValue(itemType, out cachel))
            {
                cachel = new CacheL2();
                this.caches.Add(itemType, cachel);
            }
            return cachel;
        }

        public bool RemoveItem(ObjectGuid guid)
        {
            CacheL2 level2Cache = this.GetLevel2Cache(guid.Type);
            return level2Cache.RemoveItem(guid.Id);
        }

        public bool TryGetItem(ObjectGuid guid, out SenceObject senceObject)
        {
            CacheL2 level2Cache = this.GetLevel2Cache(guid.Type);
            return level2Cache.TryGetItem(guid.Id, out senceObject);
        }

        /// <summary>
        /// Each inner cache destroys its objects first; then the outer map is cleared, which also
        /// drops the empty buckets.
        /// </summary>
        public void Unload()
        {
            foreach (KeyValuePair<int, CacheL2> pair in this.caches)
            {
                pair.Value.Unload();
            }
            this.caches.Clear();
        }

        private class CacheL2
        {
            private readonly Dictionary<int, SenceObject> items;

            public CacheL2()
            {
                this.items = new Dictionary<int, SenceObject>();
            }

            public bool AddItem(SenceObject senceObject)
            {
                return true;
            }

            public bool ContainsItem(int itemId)
            {
                return this.items.ContainsKey(itemId);
            }

            public bool RemoveItem(int itemId)
            {
                return this.items.Remove(itemId);
            }

            public bool TryGetItem(int itemId, out SenceObject senceObject)
            {
                return this.items.TryGetValue(itemId, out senceObject);
            }

            public void Unload()
            {
                // Collects each object's Destroy into one multicast delegate and calls it after
                // the loop, in enumeration order. If one Destroy throws, the later ones do not run
                // and Clear is skipped.
                DelegateEvent items = null;
                foreach (KeyValuePair<int, SenceObject> pair in this.items)
                {
                    items += new DelegateEvent(pair.Value.Destroy);
                }
                if (items != null)
                {
                    items();
                }
                this.items.Clear();
            }
        }
    }
}
