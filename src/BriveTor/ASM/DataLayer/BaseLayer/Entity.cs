/*
 * Provides a generic base for entities mapped to database rows. Each derived type sets a namespace
 * and integer script ids, and these are resolved to SQL text through the SqlScripts singleton.
 * Create, Retrieve, Update and Delete run on one cached command per Derived_Entity and per thread.
 * JoinTran creates that command on first use, invokes the derived type's static non-public
 * BindParams by reflection, and attaches the command to the transaction's Cmd and connection. The
 * methods then fill parameters with Marshal, execute, read back with Unmarshal and detach the
 * command. The lookup methods build SELECT text and turn each returned row into a Derived_Entity
 * through a static non-public ObjectFactory found by reflection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Base entity object, uses .NET 2.0 Generics
    /// Derived_Entity is the type of object to create
    /// </summary>
    public abstract class Entity<Derived_Entity> : EntityBase
        where Derived_Entity : new()
    {
        /// <summary>
        /// Static fields of a generic class are separate for each closed Derived_Entity, and
        /// ThreadStatic gives each thread its own copy, so every entity type on every thread has
        /// its own command and parameter set.
        /// </summary>
        [ System.NonSerialized ] 
        [ ThreadStatic ]
        private static System.Data.Common.DbCommand mCmd = null;
        /// <summary>
        /// Reflection handle for the derived type's ObjectFactory; it is found on the first
        /// ExecuteAndConstructArray call and is not ThreadStatic, so all threads share it.
        /// </summary>
        [ System.NonSerialized ] 
        private static  MethodInfo mFactoryMethod = null;

        /// <summary>
        /// Disposes only the calling thread's command and clears the field, so the next JoinTran on
        /// this thread creates the command and runs BindParams again.
        /// </summary>
        protected override void VirtualDisposeManaged()
        {
           if (mCmd != null)
           {
               mCmd.Dispose();
               mCmd = null;
           }
           base.VirtualDisposeManaged();
        }
        /// <summary>
        /// Marshal is called before each execution that goes through ExecuteNonQuery or Lookup, and
        /// Unmarshal is called after execution.
        /// </summary>
        protected abstract override void Marshal( Transaction aTran );
        protected abstract override void Unmarshal( Transaction aTran );
        
        /// <summary>
        /// The namespace and the script ids below are static per closed generic type, so each
        /// Derived_Entity keeps its own set; they are passed to SqlScripts.GetSqlScript to get the
        /// statement text.
        /// </summary>
        private static string mNamespace = "";
        protected static string Namespace
        {
            get
            {
                return mNamespace;
            }
            set
            {
                mNamespace = value;
            }
        }
        private static int mCreateSQL = 0;
        protected static int CreateSQL
        {
            get
            {
                return mCreateSQL;
            }
            set
            {
                mCreateSQL = value;
            }
        }

        private static int mRetrieveSQL = 0;
        protected static int RetrieveSQL
        {
            get
            {
                return mRetrieveSQL;
            }
            set
            {
                mRetrieveSQL = value;
            }
        }
        
        private static int mRetrieveAllSQL = 0;
        protected static int RetrieveAllSQL
        {
            get
            {
                return mRetrieveAllSQL;
            }
            set
            {
                mRetrieveAllSQL = value;
            }
        }
        
        private static int mRetrieveByValAndSQL = 0;
        protected static int RetrieveByValAndSQL
        {
            get
            {
                return mRetrieveByValAndSQL;
            }
            set
            {
                mRetrieveByValAndSQL = value;
            }
        }
        
        private static int mRetrieveByValueOrSQL = 0;
        protected static int RetrieveByValOrSQL
        {
            get
            {
                return mRetrieveByValueOrSQL;
            }
            set
            {
                mRetrieveByValueOrSQL = value;
            }
        }

        private static int mUpdateSQL = 0;
        protected static int UpdateSQL
        {
            get
            {
                return mUpdateSQL;
            }
            set
            {
                mUpdateSQL = value;
            }
        }

        private static int mDeleteSQL = 0;
        protected static int DeleteSQL
        {
            get
            {
                return mDeleteSQL;
            }
            set
            {
                mDeleteSQL = value;
            }
        }

        /// <summary>
        /// Null on a thread until JoinTran has run there for this Derived_Entity.
        /// </summary>
        protected static System.Data.Common.DbCommand Cmd
        {
            get
            {
                return Entity<Derived_Entity>.mCmd;
            }
        }

        protected static void JoinTran(Transaction aTran)
        {
            //singleton command
            if (mCmd == null)
            {
                // The lock is on the Derived_Entity type object, and the field is checked again
                // inside it before the command is created.
                lock (typeof(Derived_Entity))
                {
                    if (mCmd == null)
                    {
                        // aTran.Cmd is assigned before BindParams is invoked, so the derived
                        // BindParams can reach the new command through the transaction it
                        // receives; if no static non-public BindParams exists, GetMethod returns
                        // null and the Invoke call throws.
                        aTran.Cmd = mCmd = aTran.ProviderFactory.CreateCommand();
                        MethodInfo mi = typeof(Derived_Entity).GetMethod("BindParams",
                            BindingFlags.Static | BindingFlags.NonPublic);
                    
                        mi.Invoke(null, BindingFlags.InvokeMethod,
                            null, new object[] { aTran }, null);
                    }
                }
            }

            //bind transaction and connection to command
            aTran.Cmd = mCmd;
            // The binding is redone on every call, which lets the cached command and its
            // parameters be reused with any transaction's connection.
            mCmd.Connection = aTran.Cnx;
        }

        #region entity implementation
        //increase readability 
        //call create sql passing parms
        //execute non query
        public virtual void Create(Transaction aTran)
        {
            Entity<Derived_Entity>.JoinTran(aTran);
            // Each CRUD method calls JoinTran first, because Cmd is null on a thread until then.
            Entity<Derived_Entity>.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(
                Entity<Derived_Entity>.Namespace,Entity<Derived_Entity>.CreateSQL);

            Entity<Derived_Entity>.Cmd.CommandType = System.Data.CommandType.Text;


            bool aConstraintViolation = false;
            {
                // ExecuteNonQuery returns false when zero rows were affected, and that case is
                // reported as NoRowsAffected.
                aConstraintViolation = (! ExecuteNonQuery(aTran));
                //currently only controlling for non existant primary key (or rather attempts
                //to update a non existant one)
                if (aConstraintViolation)
                {
                    throw new NoRowsAffected();
                }
            }
        }
        public virtual void Retrieve(Transaction aTran)
        {
            Entity<Derived_Entity>.JoinTran(aTran);
            Entity<Derived_Entity>.Cmd.CommandText =
                BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace,Entity<Derived_Entity>.RetrieveSQL);

            Entity<Derived_Entity>.Cmd.CommandType = System.Data.CommandType.Text;
            
            // Parameter 0 carries the key. Every other parameter is reset to DBNull, so the check
            // after execution only sees values written by this run of the shared command.
            aTran.Cmd.Parameters[0].Value = this.long_key_id;
            int aParmsLength = aTran.Cmd.Parameters.Count;
            // The pre-increment in the condition makes the loop start at index 1 and leave the key
            // alone; with 4 parameters it clears indexes 1, 2 and 3.
            for (int i = 0; ++i < aParmsLength; )
            {
                aTran.Cmd.Parameters[i].Value = System.DBNull.Value ;
            }

            // Executes directly instead of through ExecuteNonQuery, so Marshal is not called and
            // success is judged from the parameters rather than a row count.
            DbReliableExecutor.ExecuteNonQuery(aTran);

            bool IDNotAccessed = true;
            // The loop body is empty and the work is done in the iterator. IDNotAccessed stays
            // true only while each parameter from 1 to n-1 is still DBNull, and the loop stops at
            // the first one that is not. With only the key parameter, nothing is checked and
            // NoRowsAffected is thrown.
            for (int i = 0; ++i < aParmsLength && IDNotAccessed != false; IDNotAccessed = IDNotAccessed && aTran.Cmd.Parameters[i].Value ==  System.DBNull.Value) ;

            if (IDNotAccessed)
            {
                throw new NoRowsAffected();
            }

            // Unmarshal runs only when at least one non-key parameter came back with a value.
            Unmarshal(aTran);
            //unbind command from transaction and connection
            aTran.Cmd.Connection = null;
            aTran.Cmd = null;
        }

        public virtual void Update(Transaction aTran)
        {
            Entity<Derived_Entity>.JoinTran(aTran);
            Entity<Derived_Entity>.Cmd.CommandText = 
                BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace,
                Entity<Derived_Entity>.UpdateSQL);

            Entity<Derived_Entity>.Cmd.CommandType = System.Data.CommandType.Text;

            bool aConstraintViolation = false;
            // A false result, meaning zero rows were affected, becomes NoRowsAffected.
            aConstraintViolation = (! ExecuteNonQuery(aTran));

            //currently only controlling for non existant primary key (or rather attempts 
            //to update a non existant one)
            if (aConstraintViolation)
            {
                throw new NoRowsAffected();
            }
        }

        public virtual void Delete(Transaction aTran)
        {
            Entity<Derived_Entity>.JoinTran(aTran);
            Entity<Derived_Entity>.Cmd.CommandText =
                BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace,
                Entity<Derived_Entity>.DeleteSQL);

            Entity<Derived_Entity>.Cmd.CommandType = System.Data.CommandType.Text;


            // As in Update, a statement that affects no row raises NoRowsAffected.
            bool aConstraintViolation = (! ExecuteNonQuery(aTran));

            //currently only controlling for non existant primary key (or rather attempts 
            //to update a non existant one)
            if (aConstraintViolation)
            {
                throw new NoRowsAffected();
            }
        }
        #endregion

        #region entity lookup implementation
        /// <summary>
        /// Builds a query by example. Each readable property marked with SqlField, for which
        /// PropSet(name) is true, becomes one condition, and the conditions are joined by AND after
        /// the RetrieveAll script.
        /// </summary>
        public Derived_Entity [] Lookup(Transaction aTran)
        {
            PropertyInfo[] aProps = typeof(Derived_Entity).GetProperties
                                (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            //get sql fields annotated with SqlField attribute
            List<PropertyInfo> aSqlProps = new List<PropertyInfo>();

            foreach (PropertyInfo aProp in aProps)
            {
                if (aProp.GetCustomAttributes(typeof(SqlFieldAttribute), false).Length != 0)
                {
                    aSqlProps.Add(aProp);
                }
            }

            bool aHasToken = false;
            StringBuilder aSql = new StringBuilder();
            aSql.Append(BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(
                Entity<Derived_Entity>.Namespace, Entity<Derived_Entity>.RetrieveAllSQL));
            aSql.Append(" WHERE ");

            for (int i = 0; i < aSqlProps.Count; i++)
            {
                PropertyInfo aProp = aSqlProps[i];
                //check for read and wether the value has been set
                if (aProp.CanRead && PropSet(aProp.Name))
                {
                    // aHasToken records that a condition was just written, so the next one gets an
                    // AND prefix; it is cleared here and set again after the new condition.
                    if (aHasToken)
                    {
                        aSql.Append(" AND ");
                        aHasToken = false;
                    }

                    string aPropName = aProp.Name;
                    // A property named eevent is matched against the column event; every other
                    // property uses its own name as the column.
                    string aName = (aPropName.CompareTo("eevent") == 0) ? "event" : aPropName;

                    object aValue = aProp.GetValue(this, BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                                    BindingFlags.GetProperty,
                            null, null, null);

                    // A bool is written inline as 1 or 0; other values become a named parameter,
                    // so a set property Code yields [Code] = @Code, filled later by Marshal.
                    if (aValue != null)
                    {
                        aSql.AppendFormat("[{0}] = ", aName);
                        if (aValue.GetType() == typeof(bool))
                        {
                            aSql.Append((bool)aValue ? "1" : "0");
                        }
                        else
                        {
                            aSql.AppendFormat("@{0}", aName);
                        }
                        aHasToken = true;
                    }
                    else
                    {
                        // A set property whose value is null becomes an IS NULL test instead of a
                        // parameter.
                        aSql.AppendFormat("[{0}] IS NULL ", aName);
                        aHasToken = true;
                    }
                }
            }
            // When no condition was written, the trailing " WHERE " (7 characters) is removed, so
            // the query returns every row of the script.
            if (!aHasToken)
            {
                aSql.Length -= " WHERE ".Length;
            }
            // ORDER BY 1 sorts by the first selected column.
            aSql.Append(" ORDER BY 1");

            // JoinTran is called after the text is built because it is what attaches the cached
            // command whose CommandText is then replaced.
            Entity<Derived_Entity>.JoinTran(aTran);
            aTran.Cmd.CommandText = aSql.ToString();
            aTran.Cmd.CommandType = CommandType.Text;

            this.Marshal(aTran);
            return ExecuteAndConstructArray(aTran);
        }

        public Derived_Entity [] LookupAll(Transaction aTran, BriveTor.ASM.DataLayer.BaseLayer.Clause clause)
        {
            System.Text.StringBuilder aSql = new System.Text.StringBuilder();
            // Unlike the CRUD methods, this uses a new command from the provider factory rather
            // than the cached per-thread one, so no parameters from BindParams are on it.
            String aSqlScript = SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace, Entity<Derived_Entity>.RetrieveAllSQL);
            aSql.Append(aSqlScript);
            aSql.Append(" ORDER BY 1");

            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = aSql.ToString();
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        
        public Derived_Entity[] LookupWhere(Transaction aTran, BriveTor.ASM.DataLayer.BaseLayer.Clause clause)
        {
            System.Text.StringBuilder aSql = new System.Text.StringBuilder();
            String aSqlScript = SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace, Entity<Derived_Entity>.RetrieveAllSQL);
            aSql.Append(aSqlScript);
            aSql.Append(" WHERE ");
            // clause.Data is appended as it stands between WHERE and ORDER BY.
            aSql.Append(clause.Data);
            aSql.Append(" ORDER BY 1");

            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = aSql.ToString();
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        public Derived_Entity[] LookupWhereOrdered(Transaction aTran, OrderedClause clause)
        {
            System.Text.StringBuilder aSql = new System.Text.StringBuilder();
            String aSqlScript = SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace, Entity<Derived_Entity>.RetrieveAllSQL);
            
            aSql.Append(aSqlScript);
            aSql.Append(" WHERE ");
            aSql.Append(clause.Data);
            
            // A null sort expression falls back to sorting by the first column.
            if(clause.SortExpression == null)
            {
                aSql.Append(" ORDER BY 1");
            }
            else
            {
                aSql.AppendFormat(" ORDER BY {0}", clause.SortExpression);
            }

            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = aSql.ToString();
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        
        public Derived_Entity[] LookupPaged(Transaction tran, OrderedClause clause, int? pageSize = null, int? pageNumber = null)
        {
            // Paging needs both values; if either is missing, the full ordered result from
            // LookupWhereOrdered is returned.
            if( ! pageSize.HasValue || ! pageNumber.HasValue)
            {
                return LookupWhereOrdered(tran, clause);
            }
            else
            {
                string fields, table;
                string sql = SqlScripts.Singleton.GetSqlScript(Entity<Derived_Entity>.Namespace, Entity<Derived_Entity>.RetrieveAllSQL);
                // The script is split at its first "SELECT " and " FROM "; the text between them
                // is the field list, and everything after FROM, trimmed, is the table.
                int startIndex = sql.IndexOf("SELECT ");
                int fromIndex = sql.IndexOf(" FROM ");
                fields = sql.Substring(startIndex + "SELECT ".Length, fromIndex - startIndex - "SELECT ".Length);
                table = sql.Substring(fromIndex + " FROM ".Length).Trim();

                string query = "SELECT {0} FROM " +
                        "( SELECT {0}, ROW_NUMBER() OVER (ORDER BY {1}) as rn " +
                          "FROM {2} WHERE {5}) original_query " +
                        "WHERE rn BETWEEN {3} AND {4}";

                string formattedSql;
                // The rows returned are those numbered from ((pageNumber-1)*pageSize)+1 to
                // pageNumber*pageSize, so pageSize 20 and pageNumber 3 give rows 41 to 60. Without
                // a sort expression, the first entry of the field list is used for ROW_NUMBER.
                formattedSql = String.Format(query, fields, clause.SortExpression ?? fields.Split(new char[]{','})[0].Trim(), table, (((pageNumber- 1) * pageSize) + 1), (pageNumber * pageSize), clause.Data); 

                tran.Cmd = tran.ProviderFactory.CreateCommand();
                tran.Cmd.CommandText = formattedSql;
                tran.Cmd.CommandType = CommandType.Text;
                return ExecuteAndConstructArray(tran);
            }
        }

        #endregion

        #region protected methods

        //increase readability 
        //call create sql passing parms
        //execute non query
        protected bool ExecuteNonQuery(Transaction aTran)
        {
            // The order matters: parameters are filled before execution, read back after it, and
            // the command is detached last. Callers turn a false result into NoRowsAffected.
            this.Marshal(aTran);
            //bool returned true where one or more rows matched
            bool aRowsAffected = (DbReliableExecutor.ExecuteNonQuery(aTran) > 0);
            Unmarshal(aTran);
            //unbind command from transaction and connectiong
            aTran.Cmd.Connection = null;
            aTran.Cmd = null;
            return aRowsAffected;
        }

        protected static Derived_Entity[] ExecuteAndConstructArray(Transaction aTran)
        {
            if (mFactoryMethod == null)
            {
                    // Cached after the first lookup; a derived type without a static non-public
                    // ObjectFactory leaves this null, and the first row then fails in Invoke.
                    mFactoryMethod = typeof(Derived_Entity).GetMethod(
                     "ObjectFactory", BindingFlags.Static | BindingFlags.NonPublic);
            }
            
            Derived_Entity[] aResultSet;

            using (DbDataReader aReader = DbReliableExecutor.ExecuteReader(aTran))
            {
                // Every row is read into its own object array before any entity is built, so the
                // reader has been fully read before ObjectFactory is called.
                if (aReader.HasRows)
                {
                    ArrayList aAllValues = new ArrayList();
                    while (aReader.Read())
                    {
                        object[] aValues = new Object[aReader.FieldCount];
                        aReader.GetValues(aValues) ;
                        aAllValues.Add(aValues);
                    }

                    aResultSet = new Derived_Entity[aAllValues.Count];
                    int aCounter = -1;
                        foreach (object[] value in aAllValues)
                        {
                            try
                            {
                                // Each row's values array is passed as ObjectFactory's single
                                // argument. On failure only the exception's message is logged, and
                                // the ASMException thrown does not carry the original exception.
                                aResultSet[++aCounter] = (Derived_Entity)mFactoryMethod.Invoke(null, BindingFlags.InvokeMethod, null, new object[] { value }, null);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e.Message.ToString());

                                throw new ASMException(String.Format("The ObjectFactory for {0} failed. This indicates that the database scripts are not consistent with the EntityLayer (automatic-scripts.sql might be out of sync)", typeof(Derived_Entity).Name));
                            }
                        }
                }
                else
                {
                    // A result with no rows yields an empty array, never null.
                    aResultSet = new Derived_Entity[0];
                }
            }
            return aResultSet;
        }
        #endregion

        #region select and query and delete
        /// <summary>
        /// Return a data table with all rows.
        /// </summary>
        public static DataTable SelectTable(Transaction tran)
        {
            // Passing null ids selects every row of the RetrieveAll script.
            return SelectTable(tran, null);
        }

        /// <summary>
        /// Return a data table of the requested rows.
        /// </summary>
        public static DataTable SelectTable(Transaction tran, List<int> ids)
        {
            DataTable result = new DataTable();

            // Instantiate instance fields.
            if (RetrieveAllSQL == 0)
            {
                Derived_Entity fieldImplementer = new Derived_Entity();
            }

            // Build SQL
            StringBuilder sql = new StringBuilder();
            string baseSql = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            sql.Append(baseSql);

            // Append where clause if specified.
            if (ids != null && ids.Count > 0)
            {
                // The key column is taken from the script's first selected column, which must be a
                // bracketed name ending in _id, and the script must end in a bracketed table name.
                // For example, SELECT [item_id], [name] FROM [items] yields item_id.
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"^SELECT \[(\w+_id)\].+FROM \[.+\]$");
                System.Text.RegularExpressions.Match m = rx.Match(baseSql);

                sql.Append(" WHERE [");
                sql.Append(m.Groups[1].Value);
                sql.Append("] IN ( ");
                foreach (int id in ids)
                {
                    sql.Append(id);
                    sql.Append(",");
                }
                // Drops the comma after the last id, so ids 2, 3 and 5 give [item_id] IN ( 2,3,5
                // ).
                sql.Remove(sql.Length-1,1);
                sql.Append(" )");
            }

            return QueryTable(tran, sql.ToString());
        }

        public static DataTable QueryTable(Transaction tran, string query)
        {
            // Build data table.
            DataTable result = new DataTable();
            // The adapter fills a new DataTable through a command created by the transaction and
            // is disposed once Fill returns.
            using (DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter())
            {
                adapter.SelectCommand = tran.CreateCommand();
                adapter.SelectCommand.CommandText = query;
                adapter.Fill(result);
            }

            return result;
        }

        public static void Delete(Transaction tran, Entity<Derived_Entity>[] entities)
        {
            // An empty array returns without running any statement.
            if( entities.Length == 0) return;

            // Build IN ( 2, 3,4,5 ) expression.
            StringBuilder buf = new StringBuilder();
            foreach( Entity<Derived_Entity> entity in entities)
            {
                buf.Append(entity.long_key_id.ToString());
                buf.Append(", ");
            }
            // Removes the last ", " before the list is wrapped, so ids 4 and 7 give " IN ( 4, 7
            // )".
            if (buf.Length > 2) buf.Length -= 2;
            buf.Insert(0, " IN ( ");
            buf.Append(" )");

            {
                // Perform SQL.
                string sql = SqlScripts.Singleton.GetSqlScript(SqlScripts.BriveTorNamespace, DeleteSQL);
                // Keeps the DeleteSQL text up to its first '=' and appends the IN list. The script
                // comes from the BriveTor namespace, not from this type's Namespace.
                sql = sql.Substring(0, sql.IndexOf('=')) + buf.ToString();

                tran.Cmd = tran.CreateCommand();
                tran.Cmd.CommandText = sql;
                // Runs on the command directly rather than through DbReliableExecutor, and the
                // affected row count is not checked.
                tran.Cmd.ExecuteNonQuery();
            }
        }

        #endregion

    }//end of entityimp class
}//end of namespace
