/*
 * Keeps one live object per tracking key, so repeated server reads hand back the same instance.
 * Tracker.Get looks up the key; if the stored object is still alive it is refreshed from the new
 * copy and returned, otherwise the new copy is stored behind a weak reference and returned.
 * TryGet, Clear and ClearCache read or drop entries, and each method that touches the dictionary
 * locks it. When Server.ReferenceTracking is off, Get returns its argument and stores nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    internal interface IAmServerBacked
    {
        void CommitModifiedProperties();
    }

    /// <summary>
    /// Implemented by the types the tracker caches: TrackingKey finds the entry, and Refresh is
    /// called on the kept instance with the newer copy.
    /// </summary>
    interface ITrackable<K, T> where K : IEquatable<K>
    {
        K TrackingKey { get; }
        void Refresh(T newVersion);
    }

    class Tracker<K, T> where K : ICloneable, IEquatable<K> where T : ITrackable<K, T>
    {
        private Dictionary<K, WeakReference<T>> _refs = new Dictionary<K, WeakReference<T>>();
        /// <summary>
        /// Static in a generic class, so each K,T pairing has its own tracker, created on the first
        /// read of Instance.
        /// </summary>
        private static Lazy<Tracker<K, T>> _instance = new Lazy<Tracker<K, T>>(false);

        public T Get(T newVersion)
        {
            if (!Server.ReferenceTracking)
            {
                return newVersion;
            }
            WeakReference<T> refAppGrp;
            lock (_refs)
            {
                ////return the known instance 
                if (_refs.TryGetValue(newVersion.TrackingKey, out refAppGrp))
	            {
                    T oldAppGrp = refAppGrp.Target;

                    if (oldAppGrp != null)
                    {
                        oldAppGrp.Refresh(newVersion);
                        return oldAppGrp;
                    }
	            }

                ////replace the reference
                refAppGrp = new WeakReference<T>(newVersion);
                // The key is cloned so the dictionary holds its own copy, separate from the
                // object's TrackingKey.
                _refs[(K)newVersion.TrackingKey.Clone()] = refAppGrp;
                
                ////cleanup any dead references
                var toRemove = _refs.Where(kvp => !kvp.Value.IsAlive).Select(kvp => kvp.Key).ToArray();
                // Dead entries are pruned on every insert, which scans the whole dictionary.
                foreach (var key in toRemove)
                {
                    _refs.Remove(key);
                }

                return refAppGrp.Target;
            }       
        }

        public bool TryGet(K key, out T instance)
        {
            instance = default(T);
            WeakReference<T> refAppGrp;

            lock (_refs)
            {
                //return the known instance 
                if (_refs.TryGetValue(key, out refAppGrp))
                {
                    instance = refAppGrp.Target;
                    if (instance != null)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public static Tracker<K, T> Instance
        {
            get { return _instance.Value; }
        }

        internal void ClearCache()
        {
            lock (_refs)
            {
                ////shortcut to completely clear the cache
                _refs.Clear();
            }
        }

        internal void Clear(K key)
        {
            lock (_refs)
            {
                _refs.Remove(key);
            }
        }
    }
}
