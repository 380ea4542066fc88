/*
 * Caches one value per key, made by a creator function. Reads take no lock. On a miss, the lock
 * publishes a copied dictionary, so readers never see one being changed.
 */
using System;
using System.Collections.Generic;
namespace Newtonsoft.Json.Utilities
{
	internal class ThreadSafeStore<TKey, TValue>
	{
		private readonly object _lock = new object();

		private Dictionary<TKey, TValue> _store;

		private readonly Func<TKey, TValue> _creator;

		public ThreadSafeStore(Func<TKey, TValue> creator)
		{
			if (creator == null)
			{
				throw new ArgumentNullException("creator");
			}
			this._creator = creator;
		}

		public TValue Get(TKey key)
		{
			if (this._store == null)
			{
				return this.AddValue(key);
			}
			TValue result;
			if (!this._store.TryGetValue(key, out result))
			{
				return this.AddValue(key);
			}
			return result;
		}

		private TValue AddValue(TKey key)
		{
			// The value is built outside the lock, so two threads missing on the same key may both
			// call the creator; the first value stored is kept and returned to both.
			TValue value = this._creator(key);
			lock (this._lock)
			{
				if (this._store == null)
				{
					this._store = new Dictionary<TKey, TValue>();
					this._store[key] = value;
				}
				else
				{
					TValue current;
					if (this._store.TryGetValue(key, out current))
					{
						return current;
					}
					Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(this._store);
					dictionary[key] = value;
					this._store = dictionary;
				}
				return value;
			}
		}
	}
}
