/*
 * Finds or creates rep_value rows by identifier. It keeps a static map from identifier to id that
 * is guarded by a lock and emptied whenever a transaction with a different hash code arrives.
 */
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.Common;
using System.Data.SqlClient;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class rep_value : Entity<rep_value>
    {
        #region AddValue

        private static int _tran_hash = 0;
        private static System.Collections.Generic.Dictionary<string, int> _value_to_id = new Dictionary<string, int>();

        public static rep_value AddValue(Transaction tran, string identifier, int type_id)
        {
            lock (_value_to_id)
            {
                // The map serves only calls made with the last-seen transaction hash, and a new
                // hash clears it first.
                if (tran.GetHashCode() != _tran_hash)
                {
                    PurgeCache();
                    _tran_hash = tran.GetHashCode();
                }

                rep_value value = new rep_value();
                // A cache hit returns an object with just identifier and value_id set, without
                // reading the table, and the type_id argument is not used. identifier must not be
                // null, since Dictionary rejects null keys.
                if (_value_to_id.ContainsKey(identifier))
                {
                    value.identifier = identifier;
                    value.value_id = _value_to_id[identifier];
                }
                else
                {
                    value.identifier = identifier;
                    // Lookup runs on a probe object that carries only identifier. The first
                    // returned row's id is cached, its type_id is rewritten if it differs, and
                    // that row is returned.
                    rep_value[] existing = value.Lookup(tran);
                    if (existing.Length > 0)
                    {
                        _value_to_id.Add(identifier, existing[0].value_id);

                        if (existing[0].type_id != type_id)
                        {
                            existing[0].type_id = type_id;
                            existing[0].Update(tran);
                        }
                        return existing[0];
                    }
                    else
                    {
                        value.identifier = identifier;
                        value.type_id = type_id;
                        // value_id is read after Create, so the cached id is whatever Create left
                        // on the object.
                        value.Create(tran);
                        _value_to_id.Add(value.identifier, value.value_id);
                    }
                }
                return value;
            }
        }


        /// <summary>
        /// Clears the stored hash along with the map, so the next AddValue starts with no cached
        /// ids.
        /// </summary>
        public static void PurgeCache()
        {
            lock (_value_to_id)
            {
                _value_to_id.Clear();
                _tran_hash = 0;
            }
        }
        #endregion AddValue
    }
}
