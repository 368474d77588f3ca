/*
 * Tracks open license transactions in two ways: by id, and grouped under the target object each
 * one was opened for. NewTransaction adds a transaction to both maps, DeleteTransaction removes it
 * from both, and PurgeExpiredTransactions deletes any transaction older than a given time-to-live
 * measured from its UTC creation time. Each transaction records the count it was opened with, and
 * callers resolve an id back to its target or list all open transactions on a target.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.Licensing.Server
{
	class LicenseTransactionWithCount
	{

		#region Construction
		private DateTime _created;
		public DateTime Created
		{
			get { return _created; }
		}

		public LicenseTransactionWithCount(uint requested_count, object target)
		{
			// The id comes from LicenseTransactionId built with a null string; NewTransaction keys
			// a dictionary by it, so ids must differ between transactions or that Add throws.
			_id = new LicenseTransactionId((string)null);
			_requested_count = requested_count;
			_target = target;
			// PurgeExpiredTransactions measures a transaction's age from this UTC creation time.
			_created = DateTime.UtcNow;
		}
		#endregion

		#region Public Members

		private LicenseTransactionId _id;
		public LicenseTransactionId Id
		{
			get { return _id; }
			set { _id = value; }
		}
		private object _target;
		public object Target
		{
			get { return _target; }
			set { _target = value; }
		}
		private uint _requested_count;
		public uint RequestedCount
		{
			get { return _requested_count; }
		}
		
		#endregion
	}

	/// <summary>
	/// Provides data structures for tracking the current state of license transactions
	/// internally and detecting when locks go stale
	/// </summary>
	class LicenseTransactions
	{

		#region Internal Members

		Dictionary<LicenseTransactionId, LicenseTransactionWithCount> _active_transactions_by_id = new Dictionary<LicenseTransactionId, LicenseTransactionWithCount>();
		/// <summary>
		/// Keyed by the target object's own equality; each list holds the same transaction objects
		/// as the by-id map.
		/// </summary>
		Dictionary<object, List<LicenseTransactionWithCount>> _active_transactions = new Dictionary<object, List<LicenseTransactionWithCount>>();

		#endregion

		#region Members
		/// <summary>
		/// For example, with a time_to_live of five minutes, a transaction created six minutes ago
		/// is deleted and one created four minutes ago stays.
		/// </summary>
		internal void PurgeExpiredTransactions(TimeSpan time_to_live)
		{
			List<LicenseTransactionId> expired = new List<LicenseTransactionId>();

			foreach (KeyValuePair<LicenseTransactionId, LicenseTransactionWithCount> item in _active_transactions_by_id)
			{
				if (DateTime.UtcNow - item.Value.Created > time_to_live)
				{
					expired.Add(item.Key);
				}
			}
			// Ids are collected first and deleted afterwards, because removing entries from a
			// Dictionary inside its foreach would throw InvalidOperationException.
			foreach (LicenseTransactionId id in expired)
			{
				DeleteTransaction(id);
			}
		}

		internal LicenseTransactionId NewTransaction(uint action_count, object target)
		{
			LicenseTransactionWithCount t = new LicenseTransactionWithCount(action_count, target);
			// A repeated id throws here before the target list is touched, so the two maps stay
			// consistent.
			_active_transactions_by_id.Add(t.Id, t);
			if (!_active_transactions.ContainsKey(target))
			{
				_active_transactions[target] = new List<LicenseTransactionWithCount>();
			}
			_active_transactions[target].Add(t);

			return t.Id;
		}

		internal object GetTransactionTarget(LicenseTransactionId id)
		{
			LicenseTransactionWithCount transaction;
			if (_active_transactions_by_id.TryGetValue(id, out transaction))
			{
				return transaction.Target;
			}
			throw new LicenseServerException("No target was found for the specified transaction id");
		}

		/// <summary>
		/// Returns the stored list itself when the target has transactions, so deleting one of them
		/// while enumerating the result changes the list underneath.
		/// </summary>
		internal IEnumerable<LicenseTransactionWithCount> GetTargetTransactions(object target)
		{
			List<LicenseTransactionWithCount> result;
			_active_transactions.TryGetValue(target, out result);
			if (result == null)
			{
				result = new List<LicenseTransactionWithCount>();
			}
			return result;
		}

		internal void DeleteTransaction(LicenseTransactionId id)
		{
			LicenseTransactionWithCount transaction;

			// An unknown or already purged id is ignored. List.Remove finds the transaction by
			// reference, since the class does not override Equals.
			if (_active_transactions_by_id.TryGetValue(id, out transaction))
			{
				List<LicenseTransactionWithCount> item;
				if (_active_transactions.TryGetValue(transaction.Target, out item))
				{
					item.Remove(transaction);
					// Empty lists are dropped so targets with no open transactions do not pile up
					// in the map.
					if (item.Count == 0)
					{
						_active_transactions.Remove(transaction.Target);
					}
				}
				_active_transactions_by_id.Remove(id);
			}
		} 
		#endregion

	}
}
