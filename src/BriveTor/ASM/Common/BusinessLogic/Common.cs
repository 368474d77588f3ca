/*
 * Maps each application between two integer ids, a transient id and a sticky id, and fills in the
 * missing side from the sticky application table, either lazily per object or in one batch for a
 * whole list. Helpers flatten id lists to comma-separated strings, such as "4,7", and convert
 * between int lists and typed ids. Entity wrappers pair a data-layer row with the Transaction it
 * was read under. AppLock takes a named lock through sp_getapplock on that transaction and
 * releases it through sp_releaseapplock, either by calling Release or by disposing the lock,
 * usually in a using block.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// Holds shared attribute key strings; the values are static readonly, not const, so they are
    /// read at run time.
    /// </summary>
    public sealed class StandardAttributes
    {
        public StandardAttributes( )
        {
        }

        public static readonly string DATE_ANALYZED = "analyzed_date";
        public static readonly string CUSTOMER_KEY = "customer_key";
    }

    [Serializable()]
    public class ApplicationId
    {
        /// <summary>
        /// A null input yields an empty list, not null, unlike BuildListFromTransient and
        /// BuildListFromSticky. Each new id knows only one side, so the other stays INVALID until
        /// it is resolved.
        /// </summary>
        public static List<ApplicationId> BuildListFromInts (List<int> app_ids, bool is_transient)
        {
            List<ApplicationId> result = new List<ApplicationId>();
            if(app_ids != null)
            {
                foreach(int id in app_ids)
                {
                    if(is_transient)
                        result.Add(new ApplicationId((TransientApplicationId)id));
                    else
                        result.Add(new ApplicationId((StickyApplicationId)id));
                }
            }
            return result;
        }

        public static List<int> TransientIdsToIntList(IEnumerable<TransientApplicationId> apps)
        {
             List<int> int_list = new List<int>(); 
            foreach(TransientApplicationId id in apps)
            {
                int_list.Add((int)id);
            }
            return int_list;
        }

        public static List<int> StickyIdsToIntList(IEnumerable<StickyApplicationId> apps)
        {
            List<int> int_list = new List<int>(); 
            foreach(StickyApplicationId id in apps)
            {
                int_list.Add((int)id);
            }
            return int_list;
        }

        /// <summary>
        /// Unresolved ids are looked up one at a time through GetSticky/GetTransient, one query
        /// each, and the result is cached on each id. The trailing comma is trimmed: ids 4 and 7
        /// give "4,7," and then "4,7"; an empty input gives "".
        /// </summary>
        public static string BuildAppIDString(Transaction tr, IEnumerable<ApplicationId> app_ids, bool sticky)
        {
            StringBuilder retval = new StringBuilder(13312);
            foreach(ApplicationId id in app_ids)
            {
                retval.AppendFormat("{0},", (sticky) ? (int)id.GetSticky(tr) : (int)id.GetTransient(tr));
            }
            return (retval.Length > 0) ? retval.ToString(0, retval.Length-1) : retval.ToString();
        }

        public static string BuildAppIDString(IEnumerable<TransientApplicationId> app_tids)
        {
            return BuildIntString(TransientIdsToIntList(app_tids));
        }

        public static string BuildAppIDString(IEnumerable<StickyApplicationId> app_sids)
        {
            return BuildIntString(StickyIdsToIntList(app_sids));
        }

        /// <summary>
        /// Same output as the transaction overload of BuildAppIDString, but the buffer is sized
        /// from Count, so a null list throws at once.
        /// </summary>
        public static string BuildIntString(Transaction tr, List<ApplicationId> app_ids, bool sticky)
        {
            StringBuilder retval = new StringBuilder(13*app_ids.Count);
            foreach(ApplicationId id in app_ids)
            {
                retval.AppendFormat("{0},", (sticky) ? (int)id.GetSticky(tr) : (int)id.GetTransient(tr));
            }
            return (retval.Length > 0) ? retval.ToString(0, retval.Length-1) : retval.ToString();
        }

        /// <summary>
        /// Reads the fields directly with no database access, so an unresolved side is written as
        /// the integer of its INVALID value. Call MakeComplete first if both sides are needed.
        /// </summary>
        public static string BuildIntStringNoLookup(List<ApplicationId> app_ids, bool sticky)
        {
            StringBuilder retval = new StringBuilder(13 * app_ids.Count);
            foreach (ApplicationId id in app_ids)
            {
                retval.AppendFormat("{0},", (sticky) ? (int)id._sticky_id : (int)id._transient_id);
            }
            return (retval.Length > 0) ? retval.ToString(0, retval.Length - 1) : retval.ToString();
        }

        /// <summary>
        /// Shared by the typed overloads above; formats with the current culture's integer format
        /// and trims the final comma.
        /// </summary>
        public static string BuildIntString(IEnumerable<int> app_ids)
        {
            StringBuilder retval = new StringBuilder(13312);
            foreach(int id in app_ids)
            {
                retval.AppendFormat("{0},", id);
            }
            return (retval.Length > 0) ? retval.ToString(0, retval.Length-1) : retval.ToString();
        }

        /// <summary>
        /// INVALID marks a side as not yet known; the constructors set one or both sides, and the
        /// lookups below fill the rest in place.
        /// </summary>
        private StickyApplicationId _sticky_id = StickyApplicationId.INVALID;
        private TransientApplicationId _transient_id = TransientApplicationId.INVALID;

        public ApplicationId(StickyApplicationId id)
        {
            _sticky_id = id;
        }

        public ApplicationId(TransientApplicationId id)
        {
            _transient_id = id;
        }

        public ApplicationId(TransientApplicationId transient_id, StickyApplicationId sticky_id)
        {
            _transient_id = transient_id;
            _sticky_id = sticky_id;
        }

        /// <summary>
        /// Resolves the sticky id from the transient id on first use and caches it in the field, so
        /// later calls make no query. If no row matches, LookupByApplicationID throws
        /// EntityNotFound.
        /// </summary>
        public StickyApplicationId GetSticky(Transaction tr)
        {
            if(_sticky_id == StickyApplicationId.INVALID)
            {
                StickyApplication sa = StickyApplication.LookupByApplicationID(tr, _transient_id);
                _sticky_id = (StickyApplicationId)(sa.DELEntity.key_id);
            }
            return _sticky_id;
        }

        /// <summary>
        /// Never queries; use it only after the sticky side is known, for example after
        /// MakeComplete or GetSticky(tr), or it throws.
        /// </summary>
        public StickyApplicationId GetSticky()
        {
            if (_sticky_id == StickyApplicationId.INVALID)
            {
                throw new Exception("Tried to get the sticky application id while it is invalid");
            }
            return _sticky_id;
        }

        /// <summary>
        /// Loads the row by sticky key and caches its application id. A row whose application_id is
        /// null yields int.MaxValue rather than INVALID.
        /// </summary>
        public TransientApplicationId GetTransient(Transaction tr)
        {
            if (_transient_id == TransientApplicationId.INVALID)
            {
                DEL.asm_sticky_application sa_del = new StickyApplication(tr, _sticky_id).DELEntity;
                _transient_id = (TransientApplicationId)(sa_del.application_id.HasValue ? sa_del.application_id.Value : int.MaxValue);
            }
            return _transient_id;
        }

        /// <summary>
        /// A null input returns null, not an empty list. Each id may be resolved, and so changed,
        /// through its own per-id query.
        /// </summary>
        public static List<int> ApplicationIdsToIntList(Transaction tr, IEnumerable<ApplicationId> app_ids, bool get_transient)
        {
            if( app_ids == null )       return null;
            List<int> result = new List<int>();
            foreach( ApplicationId id in app_ids )
            {
                result.Add((get_transient) ? (int)id.GetTransient(tr) : (int)id.GetSticky(tr));
            }
            return result;
        }

        /// <summary>
        /// Null in gives null out; the ids are only wrapped, with the sticky side left INVALID.
        /// </summary>
        public static List<ApplicationId> BuildListFromTransient(Transaction tr, IEnumerable<int> transient_ids)
        {
            if (transient_ids == null)      return null;
            List<ApplicationId> result = new List<ApplicationId>();
            foreach (int app_id in transient_ids)
            {
                result.Add(new ApplicationId((TransientApplicationId)app_id));
            }
            return result;
        }

        public static List<ApplicationId> BuildListFromSticky(Transaction tr, List<int> sticky_ids)
        {
            if(sticky_ids == null)          return null;
            List<ApplicationId> result = new List<ApplicationId>();
            foreach(int app_id in sticky_ids)
            {
                result.Add(new ApplicationId((StickyApplicationId)app_id));
            }
            return result;
        }

        /// <summary>
        /// Batch form of GetSticky/GetTransient: it changes the given objects in place with at most
        /// two queries in all. Ids are grouped in sorted maps from known id to every list position
        /// holding it, so duplicates are looked up once. Example: [T5, S9, T5, (T2,S3)] gives
        /// lookup {5:[0,2]} and reverse lookup {9:[1]}; the fourth id is already complete and is
        /// skipped, as are ids with neither side set. If 5 maps to sticky 40, positions 0 and 2
        /// both get 40.
        /// </summary>
        public static void MakeComplete(Transaction tr, IList<ApplicationId> app_ids)
        {
            SortedList<int, List<int>> need_to_lookup = new SortedList<int,List<int>>();
            SortedList<int, List<int>> need_to_reverse_lookup = new SortedList<int, List<int>>();
            for (int i = 0; i < app_ids.Count; ++i )
            {
                if (app_ids[i]._sticky_id != StickyApplicationId.INVALID)
                {
                    if (app_ids[i]._transient_id == TransientApplicationId.INVALID)
                    {
                        List<int> lst = new List<int>();
                        // Reuses the existing position list for this sticky id so that all of its
                        // positions are filled from the one result.
                        if (need_to_reverse_lookup.ContainsKey((int)app_ids[i]._sticky_id))
                        {
                            lst = need_to_reverse_lookup[(int)app_ids[i]._sticky_id];
                        }
                        else
                        {
                            need_to_reverse_lookup.Add((int)app_ids[i]._sticky_id, lst);
                        }
                        lst.Add(i);
                    }
                }
                else
                {
                    if (app_ids[i]._transient_id != TransientApplicationId.INVALID)
                    {
                        List<int> lst = new List<int>();
                        if (need_to_lookup.ContainsKey((int)app_ids[i]._transient_id))
                        {
                            lst = need_to_lookup[(int)app_ids[i]._transient_id];
                        }
                        else
                        {
                            need_to_lookup.Add((int)app_ids[i]._transient_id, lst);
                        }
                        lst.Add(i);
                    }
                }
            }
            if (need_to_lookup.Count > 0)
            {
                // The result array is read by index against Keys and Values; SortedList keeps both
                // in the same key order, so result[i] belongs to Values[i]. A null entry leaves
                // those ids unresolved.
                int?[] result = DEL.asm_sticky_application.GetStickyFromTransient(tr, need_to_lookup.Keys);
                for (int i = 0; i < result.Length; ++i)
                {
                    if (result[i].HasValue)
                    {
                        foreach (int index in need_to_lookup.Values[i])
                        {
                            app_ids[index]._sticky_id = (StickyApplicationId)result[i].Value;
                        }
                    }
                }
            }
            if (need_to_reverse_lookup.Count > 0)
            {
                // Same index pairing as above, this time filling the transient side from sticky
                // keys.
                int?[] result = DEL.asm_sticky_application.GetTransientFromSticky(tr, need_to_reverse_lookup.Keys);
                for (int i = 0; i < result.Length; ++i)
                {
                    if (result[i].HasValue)
                    {
                        foreach (int index in need_to_reverse_lookup.Values[i])
                        {
                            app_ids[index]._transient_id = (TransientApplicationId)result[i].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the data layer to sync the given ids and return, in input order, each one's
        /// counterpart or null. When is_sticky is true the inputs are sticky ids and the results
        /// are transient ids; otherwise the reverse. Inputs whose counterpart is null are dropped,
        /// so the result can be shorter than app_ids and its positions need not match. A null
        /// app_ids throws on Count.
        /// </summary>
        public static List<ApplicationId> SyncAppIDs(Transaction tran, List<int> app_ids, bool is_sticky)
        {
            List<ApplicationId> result = new List<ApplicationId>(app_ids.Count);
            List<int?> transient_to_sticky = DEL.asm_sticky_application.SyncApplicationIDs(tran.DBL_Transaction, app_ids, is_sticky);
            if(is_sticky)
            {
                using(List<int>.Enumerator enum_app_ids = app_ids.GetEnumerator())
                using(List<int?>.Enumerator enum_transient_to_sticky = transient_to_sticky.GetEnumerator())
                {
                    // Walks both lists in step and stops at the end of the shorter one.
                    while(enum_app_ids.MoveNext() && enum_transient_to_sticky.MoveNext())
                    {
                        if(enum_transient_to_sticky.Current.HasValue)
                        {
                            result.Add(new ApplicationId((TransientApplicationId)enum_transient_to_sticky.Current.Value, (StickyApplicationId)enum_app_ids.Current));
                        }
                    }
                }
            }
            else
            {
                using(List<int>.Enumerator enum_app_ids = app_ids.GetEnumerator())
                using(List<int?>.Enumerator enum_transient_to_sticky = transient_to_sticky.GetEnumerator())
                {
                    while(enum_app_ids.MoveNext() && enum_transient_to_sticky.MoveNext())
                    {
                        if(enum_transient_to_sticky.Current.HasValue)
                        {
                            result.Add(new ApplicationId((TransientApplicationId)enum_app_ids.Current, (StickyApplicationId)enum_transient_to_sticky.Current.Value));
                        }
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Base for objects that carry the Transaction they work under. The setter lets a caller move
    /// the object to another transaction.
    /// </summary>
    public class HoldsTransaction
    {
        public HoldsTransaction(Transaction transaction)
        {
            _transaction = transaction;
        }
        private Transaction _transaction;
        public Transaction Transaction
        {
            get
            {
                return _transaction;
            }
            set
            {
                _transaction= value;
            }
        }
        /// <summary>
        /// Reads through to the current transaction, so it throws if Transaction is null.
        /// </summary>
        public string Token
        {
            get
            {
                return _transaction.Token;
            }
        }
    }

    public partial class Entity<DEL_type> : HoldsTransaction  where DEL_type : BriveTor.ASM.DataLayer.BaseLayer.Entity<DEL_type>, new()
    {
        /// <summary>
        /// Leaves DELEntity null; the row must be assigned before anything reads it.
        /// </summary>
        public Entity(Transaction transaction) : base (transaction)
        {
            this.DELEntity = null;
        }
        public Entity(Transaction transaction, DEL_type del_entity) : base (transaction)
        {
            this._del_entity = del_entity;
        }
        private DEL_type _del_entity;
        public DEL_type DELEntity
        {
            get
            {
                return _del_entity;
            }
            set
            {
                _del_entity = value;
            }
        }
    }

    public class StickyApplication : Entity<DEL.asm_sticky_application>
    {
        public StickyApplication(Transaction tr, DEL.asm_sticky_application entity) : base(tr, entity) { }
        /// <summary>
        /// Passes the sticky id as the integer key to the base constructor; GetTransient relies on
        /// this to read the row's application_id.
        /// </summary>
        public StickyApplication(Transaction tr, StickyApplicationId entity_id) : base(tr, (int)entity_id) { } 
        /// <summary>
        /// Query by example: only application_id is set on the search entity. If several rows
        /// match, the first is used; if none match, EntityNotFound is thrown.
        /// </summary>
        public static StickyApplication LookupByApplicationID(Transaction tr, TransientApplicationId app_id)
        {
            DEL.asm_sticky_application search_entity = new DEL.asm_sticky_application();
            search_entity.application_id = (int)app_id;
            DEL.asm_sticky_application[] result = search_entity.Lookup(tr);
            if (result.Length == 0)
            {
                throw new EntityNotFound(string.Format("The application id {0} could not be found", app_id));
            }
            else
            {
                DEL.asm_sticky_application entity = result[0];
                return new StickyApplication(tr, entity);
            }
        }
        /// <summary>
        /// The file suffix is checked first and wins over any category: ("Cached", "app.SFT") gives
        /// package_appv.png. ToLower makes the suffix test case-insensitive, and it matches any
        /// name ending in those three letters, with or without a dot. Category names match
        /// case-sensitively, and any other value gives unknown.png. A null source_file throws.
        /// </summary>
        public static string WebImage(string source_category, string source_file)
        {
            bool appv = source_file.ToLower().EndsWith("sft");
            if (appv)  
            {
                return "package_appv.png";
            }
            string file = "unknown.png";
            switch (source_category)
            {
                case "Cached":
                    file = "cached.png";
                    break;

                case "Packaged":
                    file = "packaged.png";
                    break;

                case "Snapshot":
                    file = "snapshot.png";
                    break;

                case "WebApplication":
                    file = "WebApplication_small.png";
                    break;
            }
            return file;
        }
    }

    /// <summary>
    /// A named application lock held inside one Transaction. Create it only through Acquire, and
    /// release it by Release or Dispose.
    /// </summary>
    public class AppLock : IDisposable
    {
        private bool _released = false;
        private Transaction _tr;
        private string _name;
        private bool _disposed = false;

        public enum LockMode
        {
            Shared = 0,
            Update = 1,
            IntentShared = 2,
            IntentExclusive = 3,
            Exclusive = 4,
        }

        /// <summary>
        /// Negative return codes from the lock procedures are cast straight into this enum; any
        /// other negative code becomes an undefined FailCode value.
        /// </summary>
        public enum FailCode
        {
            Timeout = -1,
            Cancelled = -2,
            Deadlock = -3,
            Unknown = -999,
        }

        public static AppLock Acquire(Transaction tr, string name, LockMode mode, TimeSpan timeout)
        {
            DbCommand cmd = tr.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "sp_getapplock";
            DbParameter id_param = cmd.CreateParameter();
            id_param.ParameterName ="@Resource";
            id_param.DbType = DbType.String;
            id_param.Value = name;
            cmd.Parameters.Add(id_param);
            id_param = cmd.CreateParameter();
            id_param.ParameterName = "@LockMode";
            id_param.DbType = DbType.String;
            id_param.Value = mode.ToString();
            cmd.Parameters.Add(id_param);
            id_param = cmd.CreateParameter();
            id_param.ParameterName = "@LockTimeout";
            id_param.DbType = DbType.Int32;
            // Sent in milliseconds, so TimeSpan.FromSeconds(5) is passed as 5000.
            id_param.Value = timeout.TotalMilliseconds;
            cmd.Parameters.Add(id_param);
            id_param = cmd.CreateParameter();
            id_param.ParameterName = "@Result";
            id_param.DbType = DbType.Int32;
            id_param.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(id_param);
            cmd.ExecuteNonQuery();
            int resultCode = (int)cmd.Parameters["@Result"].Value;
            if (resultCode < 0)
            {
                throw new LockFail(name, (FailCode)resultCode);
            }
            return new AppLock(tr, name);
        }

        /// <summary>
        /// Private so that every instance stands for a lock Acquire was granted.
        /// </summary>
        private AppLock(Transaction tr, string name)
        {
            _tr = tr;
            _name = name;
        }

        /// <summary>
        /// _released is set before the command runs, so if releasing throws, a later Dispose does
        /// not try again.
        /// </summary>
        public void Release()
        {
            _released = true;
            DbCommand cmd = this.Transaction.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "sp_releaseapplock";
            DbParameter id_param = cmd.CreateParameter();
            id_param.ParameterName = "@Resource";
            id_param.DbType = DbType.String;
            id_param.Value = this.Name;
            cmd.Parameters.Add(id_param);
            id_param = cmd.CreateParameter();
            id_param.ParameterName = "@Result";
            id_param.DbType = DbType.Int32;
            id_param.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(id_param);
            cmd.ExecuteNonQuery();
            // A negative code raises the same LockFail as Acquire, and its message says "acquire"
            // even here; check Reason and Name.
            int resultCode = (int)cmd.Parameters["@Result"].Value;
            if (resultCode < 0)
            {
                throw new LockFail(this.Name, (FailCode)resultCode);
            }
        }

        public Transaction Transaction
        {
            get { return _tr; }
        }
        public string Name
        {
            get { return _name; }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The _disposed flag makes repeated Dispose calls no-ops, and _released stops a second
        /// release after an explicit Release.
        /// </summary>
        private void Dispose(bool called_by_user)
        {
            if (!_disposed)
            {
                if (called_by_user && !_released)
                {
                    Release();
                }
                _disposed = true;
            }
        }
        /// <summary>
        /// Carries the lock name and the FailCode so callers can tell a timeout from a deadlock or
        /// a cancellation.
        /// </summary>
        public class LockFail : Exception
        {
            private string _name;
            private FailCode _reason;
            public LockFail(string name, FailCode reason) : base(string.Format("Failed to acquire {0} lock.", name))
            {
                _name = name;
                _reason = reason;
            }
            public string Name
            {
                get { return _name; }
            }
            public FailCode Reason
            {
                get { return _reason; }
            }
        }

    }
}
