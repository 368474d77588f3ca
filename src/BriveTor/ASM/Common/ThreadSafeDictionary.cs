using System;
using System.Collections.Generic;
using System.Threading;
using BriveTor.ASM.Common.Tuples.Generic;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Implements a thread safe dictionary.
    /// It is designed to run all process while holding the main lock, ensuring we don’t get problems if we update it while its been cloned for serialization.
    /// </summary>
    /// <typeparam name="K">The Key type</typeparam>
    /// <typeparam name="T">The Type stored for each key</typeparam>
    /// <remarks>
    /// Why write our own thread safe dictionary instead of using ConcurrentDictionary in 4.0?
    /// 
    /// 1. Because we're currently compiling with the 2.0 compiler.
    /// 2. So we know it works when using the reader/writer locks, and when we change to 4.0 it won't
    /// 3. As the container classes are aggregating all operations and then being serializaed and sent across the network, 
    ///     blocking here doesnt affect us as the main caller is a background process.
    /// </remarks>
	[Serializable]
    public class ThreadSafeDictionary<K, T> 
    {
        /// <summary>
        /// The callback runs while ForEach holds the reader lock, so it must not call SetValue or
        /// Remove: asking for the writer lock while holding the reader lock waits until LockTimeout
        /// runs out and then fails.
        /// </summary>
        protected delegate void ForEachDelegate(KeyValuePair<K, T> obj);

        /// <summary>
        /// Milliseconds, so 60000 is one minute; when it runs out, the Acquire call throws
        /// ApplicationException and the operation is not done.
        /// </summary>
        int _lock_timeout = 60000;
        protected int LockTimeout
        {
            get { return _lock_timeout; }
            set { _lock_timeout = value; }
        }
        protected ReaderWriterLock _lock = new ReaderWriterLock();

        Dictionary<K, T> _dict = new Dictionary<K, T>();
        
        public ThreadSafeDictionary()
        {
            _dict = new Dictionary<K, T>();
        }

        public ThreadSafeDictionary(IEqualityComparer<K> comp)
        {
            _dict = new Dictionary<K, T>(comp);
        }
        
        protected bool TryGetValue(K key, out T value)
        {
            // Acquired before the try, so a timed-out acquire never reaches the finally and never
            // releases a lock it does not hold.
            _lock.AcquireReaderLock(LockTimeout);
            try
            {
                return _dict.TryGetValue(key, out value);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }           
        }

        public bool ContainsKey(K key)
        {
            _lock.AcquireReaderLock(LockTimeout);
            try
            {
                return _dict.ContainsKey(key);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        protected void SetValue(K key, T value)
        {
            _lock.AcquireWriterLock(LockTimeout);
            try
            {
                _dict[key] = value;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }
        
        public Pair<K, T>[] SerializableDictionary
        {
            get
            {
                List<Pair<K, T>> items = new List<Pair<K, T>>();
                // Pairs are copied out under the reader lock, so the serializer gets an array that
                // later writes cannot change.
                _lock.AcquireReaderLock(LockTimeout);
                try
                {
                    foreach (KeyValuePair<K, T> v in _dict)
                    {
                        items.Add(new Pair<K, T>(v.Key, v.Value));
                    }
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
                return items.ToArray();
            }
            set
            {
                _lock.AcquireWriterLock(LockTimeout);
                try
                {
                    // The whole content is replaced under one writer lock; if a key appears twice
                    // in value, the later pair wins.
                    _dict.Clear();
                    foreach (Pair<K, T> p in value)
                    {
                        _dict[p.first] = p.second;
                    }
                }
                finally
                {
                    _lock.ReleaseWriterLock();
                }
            }
        }
        
        protected bool Remove(K key)
        {
            _lock.AcquireWriterLock(LockTimeout);
            try
            {
                return _dict.Remove(key);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }            
        }

        protected void ForEach(ForEachDelegate fn)
        {
            _lock.AcquireReaderLock(LockTimeout);
            try
            {
                ForEachInLock(fn);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// The caller must already hold _lock; fn must not add or remove entries, or the
        /// enumeration throws InvalidOperationException.
        /// </summary>
        protected void ForEachInLock(ForEachDelegate fn)
        {
            foreach(KeyValuePair<K, T> cfg in _dict)
            {
                fn(cfg);
            }
        }

    }

	public static class Singleton<T> where T : class, new()
	{
		static volatile T _obj;

		public static T Instance
		{
			get
			{
				if (_obj == null) // threadsafe single initaliser classic pattern
				{
					// typeof a nested generic class gives a distinct object per T, so each
					// Singleton<T> locks on its own object.
					lock (typeof(LockClass<T>))
					{
						if (_obj == null)
						{
							_obj = new T();
						}
					}
				}

				return _obj;
			}
		}

		/// <summary>
		/// Threads that already read Instance keep the old object; passing null makes the next
		/// Instance create a new T.
		/// </summary>
		public static void SetInstance(T instance)
		{
			lock (typeof(LockClass<T>))
			{
				_obj = instance;
			}
		}

		class LockClass<U>
		{}
	}

}
