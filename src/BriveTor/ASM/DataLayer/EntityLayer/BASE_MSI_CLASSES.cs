/*
 * Maps four database tables to entity classes, each deriving from Entity<T> and holding one row in
 * private fields exposed through [SqlField] properties. Each static constructor stores a namespace
 * and seven script numbers in the per-type statics of Entity<T>, and RetrieveAll later passes the
 * namespace and RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript to get its command text.
 * Column position is the shared contract: ObjectFactory reads an object array, BindParams declares
 * parameters, and Marshal and Unmarshal move values, all in one index order with the key column at
 * 0. Each Hash runs its own inline checksum query over the whole table on the supplied
 * transaction.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// MSI entity class
    /// </summary>
    [Serializable]
    public class msi_mime : Entity<msi_mime>
    {
        #region Definitions

        /// <summary>
        /// Key column, index 0 in every positional method below; key_id reads and writes it through
        /// the mime_id property.
        /// </summary>
        private int    m_mime_id     ;
        private int    m_application_id;
        /// <summary>
        /// The three string fields stay null when their columns come back as DBNull, because
        /// ObjectFactory maps DBNull to null rather than to an empty string.
        /// </summary>
        private string m_contenttype ;
        private string m_extension_  ;
        private string m_clsid       ;

        /// <summary>
        /// Namespace and the *SQL values are static members of Entity&lt;msi_mime&gt;, and a
        /// generic type's statics exist once per closed type, so these assignments do not collide
        /// with the other classes here. The static constructor runs before msi_mime's first
        /// instance or first static member access, so calling msi_mime.RetrieveAll is enough to set
        /// RetrieveAllSQL before it is read.
        /// </summary>
        static msi_mime()
        {
            Namespace      = SqlScripts.BriveTorNamespace;
            CreateSQL      = 14221569;
            RetrieveSQL    = 14221825;
            RetrieveAllSQL = 14222081;
            RetrieveByValAndSQL = 14222082;
            RetrieveByValOrSQL = 14222083;
            UpdateSQL      = 14222337;
            DeleteSQL      = 14222593;
        }

        /// <summary>
        /// Routes the base class's generic key through the mime_id property, so setting key_id also
        /// runs that setter and its SetProp call.
        /// </summary>
        public override int key_id
        {
            get { return mime_id; }
            set { mime_id = value; }
        }

        [SqlField]
        public int mime_id
        {
            get { return m_mime_id; }
            // Stores the value and then passes the property's own name to SetProp as a string
            // literal; renaming the property does not update that literal.
            set { m_mime_id = value; SetProp("mime_id"); }
        }

        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string contenttype
        {
            get { return m_contenttype; }
            set { m_contenttype = value; SetProp("contenttype"); }
        }

        [SqlField]
        public string extension_
        {
            get { return m_extension_; }
            set { m_extension_ = value; SetProp("extension_"); }
        }

        [SqlField]
        public string clsid
        {
            get { return m_clsid; }
            set { m_clsid = value; SetProp("clsid"); }
        }


        #endregion Definitions

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public msi_mime()
        {
        }

        /// <summary>
        /// Returns a table-wide fingerprint as text, or the literal string "null" for an empty
        /// table. It uses aTran's command rather than a script number, so the query text lives only
        /// here.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            // CreateCommand is called for its effect on aTran; the lines below set up and run
            // whatever command it leaves in aTran.Cmd.
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) gives one int per row. The value is widened to BIGINT and scaled
            // by 0x10000 (65536) before AVG, which on BIGINT truncates to an integer. Example:
            // checksums 5 and 6 become 327680 and 393216 and average to 360448, returned as
            // "360448"; without the scaling the average would truncate to 5. NOLOCK reads the
            // table without waiting on other sessions' locks.
            string lHashCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_mime] WITH (nolock)";
            aTran.Cmd.CommandText = lHashCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            object lhasValue = aTran.Cmd.ExecuteScalar();
            // AVG over zero rows is NULL, which ExecuteScalar returns as DBNull.Value, so an empty
            // table yields the four-character string "null" instead of a null reference.
            if (System.DBNull.Value == lhasValue)
                return "null";

            // The cast works because the query converts to NVARCHAR, which the provider returns as
            // a string.
            return (String)lhasValue;
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Builds an instance from one row's values in column order 0 to 4. Indexes 0 and 1 are
        /// unboxed straight to Int32, so a DBNull or any non-Int32 boxed value there throws
        /// InvalidCastException; indexes 2 to 4 map DBNull to null.
        /// </summary>
        protected static msi_mime ObjectFactory(object[] aValues)
        {
            msi_mime msi_mime1;
            // The object initializer assigns through the public properties, so each of the five
            // setters runs and calls SetProp once.
            msi_mime1 = new msi_mime()
            {
                mime_id=(System.Int32)aValues[0],
                application_id=(System.Int32)aValues[1],
                contenttype = (aValues[2] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[2],
                extension_ = (aValues[3] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[3],
                clsid = (aValues[4] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[4]
};
            return msi_mime1;
        }

        /// <summary>
        /// Binds the class properties to a supplied DbCommand instance.
        /// </summary>
        /// <param name="aTran">The transaction object used to access the database, including the DbCommand.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Declares the five parameters in the same order as the column indexes used by Marshal
            // and Unmarshal; the last argument is passed as 0 for the integer parameters.
            BindParam(aTran, "@mime_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@application_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@contenttype"	, System.Data.DbType.String,512);	
            // extension_ is the only parameter here passed 1024 as its size; the other strings are
            // passed 512.
            BindParam(aTran, "@extension_"	, System.Data.DbType.String,1024);	
            BindParam(aTran, "@clsid"	, System.Data.DbType.String,512);	
        }

        /// <summary>
        /// Marshal fires before executing a CREATE or UPDATE operation.
        /// Use it to marshal values from your class properties into the SqlCommand object.
        /// </summary>
        /// <param name="aTran">The SqlCommand object to marshal into.</param>
        protected override void Marshal(Transaction aTran)
        {
            // Passes each property's value to the base by column index, 0 (key) to 4, matching the
            // BindParams order.
            base.Marshal(aTran, 0, mime_id);
            base.Marshal(aTran, 1, application_id);
            base.Marshal(aTran, 2, contenttype);
            base.Marshal(aTran, 3, extension_);
            base.Marshal(aTran, 4, clsid);
        }

		/// <summary>
		/// Unmarshal fires as part of the internal data retrieval cycle.
		/// Use it to unmarshal values from the SqlCommand object into your class properties.
		/// </summary>
		/// <param name="aTran">The SqlCommand object to unmarshal from.</param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Writes straight into the backing fields by ref, so unlike ObjectFactory no setter
			// runs and SetProp is not called for these values.
			base.Unmarshal(aTran, ref m_mime_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_contenttype, 2);
			base.Unmarshal(aTran, ref m_extension_, 3);
			base.Unmarshal(aTran, ref m_clsid, 4);
		}

		/// <summary>
		/// Retrieves an array of msi_mime objects
		/// </summary>
		/// <param name="aTran">The Transaction object on which to operate.</param>
		/// <returns>Array of msi_mime objects.</returns>
		public static msi_mime[] RetrieveAll(Transaction aTran)
		{
			// Replaces aTran.Cmd with a new command from the transaction's provider factory, so a
			// command left there by an earlier call is not reused.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();			
			// Reads the script number set in the static constructor and resolves it to SQL text
			// through the shared SqlScripts instance.
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_mime>.Namespace, Entity<msi_mime>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

    #endregion Protected Methods
    }

    /// <summary>
    /// MSI entity class
    /// </summary>
    [Serializable]
    public class msi_modulecomponents : Entity<msi_modulecomponents>
    {
        #region Definitions

        private int    m_modulecomponents_id;
        private int    m_application_id     ;
        private string m_component          ;
        private string m_moduleid           ;
        /// <summary>
        /// Nullable because the language column may be DBNull; the explicit null initializer
        /// matches the default value of Nullable&lt;int&gt;.
        /// </summary>
        private Nullable<int> m_language = null;

        /// <summary>
        /// Same layout as msi_mime's static constructor, with a different set of numbers for this
        /// type's own statics.
        /// </summary>
        static msi_modulecomponents()
        {
            Namespace      = SqlScripts.BriveTorNamespace;
            CreateSQL      = 14287105;
            RetrieveSQL    = 14287361;
            RetrieveAllSQL = 14287617;
            RetrieveByValAndSQL = 14287618;
            RetrieveByValOrSQL = 14287619;
            UpdateSQL      = 14287873;
            DeleteSQL      = 14288129;
        }

        /// <summary>
        /// Exposes modulecomponents_id as the base class key; writes go through that property's
        /// setter.
        /// </summary>
        public override int key_id
        {
            get { return modulecomponents_id; }
            set { modulecomponents_id = value; }
        }

        [SqlField]
        public int modulecomponents_id
        {
            get { return m_modulecomponents_id; }
            // Each setter in this class follows the same pattern: store, then pass the property
            // name to SetProp as a literal.
            set { m_modulecomponents_id = value; SetProp("modulecomponents_id"); }
        }

        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string component
        {
            get { return m_component; }
            set { m_component = value; SetProp("component"); }
        }

        [SqlField]
        public string moduleid
        {
            get { return m_moduleid; }
            set { m_moduleid = value; SetProp("moduleid"); }
        }

        [SqlField]
        public Nullable<int> language
        {
            get { return m_language; }
            set { m_language = value; SetProp("language"); }
        }

        #endregion Definitions

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public msi_modulecomponents()
        {
        }

        /// <summary>
        /// Same checksum query as msi_mime.Hash, run against the msi_modulecomponents table; an
        /// empty table returns the string "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string lHashCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_modulecomponents] WITH (nolock)";
            aTran.Cmd.CommandText = lHashCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            object lhasValue = aTran.Cmd.ExecuteScalar();
            // DBNull here means AVG saw no rows.
            if (System.DBNull.Value == lhasValue)
                return "null";

            return (String)lhasValue;
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Reads five values by position: the key and application id as plain Int32, component and
        /// moduleid as nullable strings, and language at index 4 as Int32?.
        /// </summary>
        protected static msi_modulecomponents ObjectFactory(object[] aValues)
        {
            msi_modulecomponents msi_modulecomponents1;
            // For language, (Int32?)aValues[4] unboxes a boxed int into a nullable, so a stored
            // 1033 gives language.HasValue true with value 1033, while DBNull takes the null
            // branch.
            msi_modulecomponents1 = new msi_modulecomponents() {
                modulecomponents_id=(System.Int32)aValues[0],
                application_id=(System.Int32)aValues[1],
                component = (aValues[2] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[2],
                moduleid = (aValues[3] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[3],
                language = (aValues[4] == System.DBNull.Value)
                              ? (System.Int32?)null
                              : (System.Int32?)aValues[4]
};
            return msi_modulecomponents1;
        }

        /// <summary>
        /// Binds the class properties to a supplied DbCommand instance.
        /// </summary>
        /// <param name="aTran">The transaction object used to access the database, including the DbCommand.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Parameter order matches column indexes 0 to 4; @language is declared as Int32 even
            // though the property is nullable.
            BindParam(aTran, "@modulecomponents_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@application_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@component"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@moduleid"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@language"	, System.Data.DbType.Int32,0);	
        }

        /// <summary>
        /// Marshal fires before executing a CREATE or UPDATE operation.
        /// Use it to marshal values from your class properties into the SqlCommand object.
        /// </summary>
        /// <param name="aTran">The SqlCommand object to marshal into.</param>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, modulecomponents_id);
            base.Marshal(aTran, 1, application_id);
            base.Marshal(aTran, 2, component);
            base.Marshal(aTran, 3, moduleid);
            // language is passed as Nullable<int>, so when it has no value the base Marshal
            // receives a null rather than a zero.
            base.Marshal(aTran, 4, language);
        }

		/// <summary>
		/// Unmarshal fires as part of the internal data retrieval cycle.
		/// Use it to unmarshal values from the SqlCommand object into your class properties.
		/// </summary>
		/// <param name="aTran">The SqlCommand object to unmarshal from.</param>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_modulecomponents_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_component, 2);
			base.Unmarshal(aTran, ref m_moduleid, 3);
            // The ref target is a Nullable<int> field, so this call binds to a base Unmarshal
            // overload that accepts a nullable int.
            base.Unmarshal(aTran, ref m_language, 4);
        }

		/// <summary>
		/// Retrieves an array of msi_modulecomponents objects
		/// </summary>
		/// <param name="aTran">The Transaction object on which to operate.</param>
		/// <returns>Array of msi_modulecomponents objects.</returns>
		public static msi_modulecomponents[] RetrieveAll(Transaction aTran)
		{
			// Builds a fresh command for this query, as in msi_mime.RetrieveAll.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();			
			// The generic argument selects this class's statics; using another entity's type here
			// would fetch that entity's script.
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_modulecomponents>.Namespace, Entity<msi_modulecomponents>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

    #endregion Protected Methods
    }

    /// <summary>
    /// MSI entity class
    /// </summary>
    [Serializable]
    public class msi_moduledependency : Entity<msi_moduledependency>
    {
        #region Definitions

        /// <summary>
        /// Key column, index 0 in ObjectFactory, BindParams, Marshal and Unmarshal.
        /// </summary>
        private int    m_moduledependency_id ;
        private int    m_application_id      ;
        private string m_moduleid            ;
        /// <summary>
        /// The two language fields are nullable and start unset; the id and version strings beside
        /// them may also be null.
        /// </summary>
        private Nullable<int> m_modulelanguage = null;
        private string m_requiredid          ;
        private Nullable<int> m_requiredlanguage = null;
        private string m_requiredversion     ;

        /// <summary>
        /// Stores this type's namespace and script numbers in Entity&lt;msi_moduledependency&gt;'s
        /// statics before any instance or static call on this class.
        /// </summary>
        static msi_moduledependency()
        {
            Namespace      = SqlScripts.BriveTorNamespace;
            CreateSQL      = 14352641;
            RetrieveSQL    = 14352897;
            RetrieveAllSQL = 14353153;
            RetrieveByValAndSQL = 14353154;
            RetrieveByValOrSQL = 14353155;
            UpdateSQL      = 14353409;
            DeleteSQL      = 14353665;
        }

        /// <summary>
        /// Maps the base key to moduledependency_id, so setting key_id also marks that property
        /// through SetProp.
        /// </summary>
        public override int key_id
        {
            get { return moduledependency_id; }
            set { moduledependency_id = value; }
        }

        [SqlField]
        public int moduledependency_id
        {
            get { return m_moduledependency_id; }
            set { m_moduledependency_id = value; SetProp("moduledependency_id"); }
        }

        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string moduleid
        {
            get { return m_moduleid; }
            set { m_moduleid = value; SetProp("moduleid"); }
        }

        [SqlField]
        public Nullable<int> modulelanguage
        {
            get { return m_modulelanguage; }
            set { m_modulelanguage = value; SetProp("modulelanguage"); }
        }

        [SqlField]
        public string requiredid
        {
            get { return m_requiredid; }
            set { m_requiredid = value; SetProp("requiredid"); }
        }

        [SqlField]
        public Nullable<int> requiredlanguage
        {
            get { return m_requiredlanguage; }
            set { m_requiredlanguage = value; SetProp("requiredlanguage"); }
        }

        [SqlField]
        public string requiredversion
        {
            get { return m_requiredversion; }
            set { m_requiredversion = value; SetProp("requiredversion"); }
        }


        #endregion Definitions

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public msi_moduledependency()
        {
        }

        /// <summary>
        /// Table-wide checksum of msi_moduledependency, computed the same way as the other Hash
        /// methods.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Only the table name differs from the other Hash queries; the 0x10000 scale and
            // BIGINT average work the same way.
            string lHashCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_moduledependency] WITH (nolock)";
            aTran.Cmd.CommandText = lHashCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            object lhasValue = aTran.Cmd.ExecuteScalar();
            if (System.DBNull.Value == lhasValue)
                return "null";

            return (String)lhasValue;
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Seven positional values: Int32 at 0 and 1, then strings at 2, 4 and 6 alternating with
        /// nullable ints at 3 and 5. DBNull in any of indexes 2 to 6 becomes null.
        /// </summary>
        protected static msi_moduledependency ObjectFactory(object[] aValues)
        {
            msi_moduledependency msi_moduledependency1;
            // Each initializer assignment goes through a property setter, so one SetProp call is
            // made per column, seven in all.
            msi_moduledependency1 = new msi_moduledependency() {
                moduledependency_id=(System.Int32)aValues[0],
                application_id=(System.Int32)aValues[1],
                moduleid = (aValues[2] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[2],
                modulelanguage = (aValues[3] == System.DBNull.Value)
                              ? (System.Int32?)null
                              : (System.Int32?)aValues[3],
                requiredid = (aValues[4] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[4],
                requiredlanguage = (aValues[5] == System.DBNull.Value)
                              ? (System.Int32?)null
                              : (System.Int32?)aValues[5],
                requiredversion = (aValues[6] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[6]
};
            return msi_moduledependency1;
        }

        /// <summary>
        /// Binds the class properties to a supplied DbCommand instance.
        /// </summary>
        /// <param name="aTran">The transaction object used to access the database, including the DbCommand.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Seven parameters in column order 0 to 6; the three string parameters are each passed
            // 512 as size.
            BindParam(aTran, "@moduledependency_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@application_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@moduleid"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@modulelanguage"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@requiredid"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@requiredlanguage"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@requiredversion"	, System.Data.DbType.String,512);	
        }

        /// <summary>
        /// Marshal fires before executing a CREATE or UPDATE operation.
        /// Use it to marshal values from your class properties into the SqlCommand object.
        /// </summary>
        /// <param name="aTran">The SqlCommand object to marshal into.</param>
        protected override void Marshal(Transaction aTran)
        {
            // Index order matches BindParams: modulelanguage at 3 and requiredlanguage at 5 are
            // passed as nullables.
            base.Marshal(aTran, 0, moduledependency_id);
            base.Marshal(aTran, 1, application_id);
            base.Marshal(aTran, 2, moduleid);
            base.Marshal(aTran, 3, modulelanguage);
            base.Marshal(aTran, 4, requiredid);
            base.Marshal(aTran, 5, requiredlanguage);
            base.Marshal(aTran, 6, requiredversion);
        }

		/// <summary>
		/// Unmarshal fires as part of the internal data retrieval cycle.
		/// Use it to unmarshal values from the SqlCommand object into your class properties.
		/// </summary>
		/// <param name="aTran">The SqlCommand object to unmarshal from.</param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Fills all seven fields by ref without going through the setters.
			base.Unmarshal(aTran, ref m_moduledependency_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_moduleid, 2);
			base.Unmarshal(aTran, ref m_modulelanguage, 3);
			base.Unmarshal(aTran, ref m_requiredid, 4);
			base.Unmarshal(aTran, ref m_requiredlanguage, 5);
			base.Unmarshal(aTran, ref m_requiredversion, 6);
		}

		/// <summary>
		/// Retrieves an array of msi_moduledependency objects
		/// </summary>
		/// <param name="aTran">The Transaction object on which to operate.</param>
		/// <returns>Array of msi_moduledependency objects.</returns>
		public static msi_moduledependency[] RetrieveAll(Transaction aTran)
		{
			// Creates a new command, loads this type's RetrieveAll script and hands execution and
			// array building to ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();			
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_moduledependency>.Namespace, Entity<msi_moduledependency>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

    #endregion Protected Methods
    }

    /// <summary>
    /// MSI entity class
    /// </summary>
    [Serializable]
    public class msi_moduleexclusion : Entity<msi_moduleexclusion>
    {
        #region Definitions

        /// <summary>
        /// Key column, index 0 in every positional method of this class.
        /// </summary>
        private int    m_moduleexclusion_id  ;
        private int    m_application_id      ;
        private string m_moduleid            ;
        /// <summary>
        /// Nullable language fields at indexes 3 and 5; the version bounds at 6 and 7 are strings
        /// and may be null.
        /// </summary>
        private Nullable<int> m_modulelanguage = null;
        private string m_excludedid          ;
        private Nullable<int> m_excludedlanguage = null;
        private string m_excludedminversion  ;
        private string m_excludedmaxversion  ;

        /// <summary>
        /// Assigns this type's own namespace and script numbers; they live in
        /// Entity&lt;msi_moduleexclusion&gt;'s statics only.
        /// </summary>
        static msi_moduleexclusion()
        {
            Namespace      = SqlScripts.BriveTorNamespace;
            CreateSQL      = 14418177;
            RetrieveSQL    = 14418433;
            RetrieveAllSQL = 14418689;
            RetrieveByValAndSQL = 14418690;
            RetrieveByValOrSQL = 14418691;
            UpdateSQL      = 14418945;
            DeleteSQL      = 14419201;
        }

        /// <summary>
        /// Base key accessor backed by moduleexclusion_id.
        /// </summary>
        public override int key_id
        {
            get { return moduleexclusion_id; }
            set { moduleexclusion_id = value; }
        }

        [SqlField]
        public int moduleexclusion_id
        {
            get { return m_moduleexclusion_id; }
            set { m_moduleexclusion_id = value; SetProp("moduleexclusion_id"); }
        }

        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string moduleid
        {
            get { return m_moduleid; }
            set { m_moduleid = value; SetProp("moduleid"); }
        }

        [SqlField]
        public Nullable<int> modulelanguage
        {
            get { return m_modulelanguage; }
            set { m_modulelanguage = value; SetProp("modulelanguage"); }
        }

        [SqlField]
        public string excludedid
        {
            get { return m_excludedid; }
            set { m_excludedid = value; SetProp("excludedid"); }
        }

        [SqlField]
        public Nullable<int> excludedlanguage
        {
            get { return m_excludedlanguage; }
            set { m_excludedlanguage = value; SetProp("excludedlanguage"); }
        }

        [SqlField]
        public string excludedminversion
        {
            get { return m_excludedminversion; }
            set { m_excludedminversion = value; SetProp("excludedminversion"); }
        }

        [SqlField]
        public string excludedmaxversion
        {
            get { return m_excludedmaxversion; }
            set { m_excludedmaxversion = value; SetProp("excludedmaxversion"); }
        }


        #endregion Definitions

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public msi_moduleexclusion()
        {
        }

        /// <summary>
        /// Checksum fingerprint of the msi_moduleexclusion table, "null" when the table has no
        /// rows.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string lHashCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_moduleexclusion] WITH (nolock)";
            aTran.Cmd.CommandText = lHashCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            // ExecuteScalar returns only the first column of the first row, which here is the
            // single aggregate value.
            object lhasValue = aTran.Cmd.ExecuteScalar();
            if (System.DBNull.Value == lhasValue)
                return "null";

            return (String)lhasValue;
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Eight positional values, indexes 0 to 7: two required Int32 ids, then nullable strings
        /// and ints. The array must hold at least eight elements or indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected static msi_moduleexclusion ObjectFactory(object[] aValues)
        {
            msi_moduleexclusion msi_moduleexclusion1;
            // excludedminversion and excludedmaxversion are read from indexes 6 and 7 as strings;
            // a DBNull in either becomes null.
            msi_moduleexclusion1 = new msi_moduleexclusion() {
                moduleexclusion_id=(System.Int32)aValues[0],
                application_id=(System.Int32)aValues[1],
                moduleid = (aValues[2] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[2],
                modulelanguage = (aValues[3] == System.DBNull.Value)
                              ? (System.Int32?)null
                              : (System.Int32?)aValues[3],
                excludedid = (aValues[4] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[4],
                excludedlanguage = (aValues[5] == System.DBNull.Value)
                              ? (System.Int32?)null
                              : (System.Int32?)aValues[5],
                excludedminversion = (aValues[6] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[6],
                excludedmaxversion = (aValues[7] == System.DBNull.Value)
                              ? (System.String)null
                              : (System.String)aValues[7]
};
            return msi_moduleexclusion1;
        }

        /// <summary>
        /// Binds the class properties to a supplied DbCommand instance.
        /// </summary>
        /// <param name="aTran">The transaction object used to access the database, including the DbCommand.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Eight parameters in column order; both version bounds are strings passed 512 as
            // size, like the id strings.
            BindParam(aTran, "@moduleexclusion_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@application_id"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@moduleid"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@modulelanguage"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@excludedid"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@excludedlanguage"	, System.Data.DbType.Int32,0);	
            BindParam(aTran, "@excludedminversion"	, System.Data.DbType.String,512);	
            BindParam(aTran, "@excludedmaxversion"	, System.Data.DbType.String,512);	
        }

        /// <summary>
        /// Marshal fires before executing a CREATE or UPDATE operation.
        /// Use it to marshal values from your class properties into the SqlCommand object.
        /// </summary>
        /// <param name="aTran">The SqlCommand object to marshal into.</param>
        protected override void Marshal(Transaction aTran)
        {
            // Passes all eight property values by index, ending with excludedmaxversion at 7, the
            // same order as ObjectFactory and BindParams.
            base.Marshal(aTran, 0, moduleexclusion_id);
            base.Marshal(aTran, 1, application_id);
            base.Marshal(aTran, 2, moduleid);
            base.Marshal(aTran, 3, modulelanguage);
            base.Marshal(aTran, 4, excludedid);
            base.Marshal(aTran, 5, excludedlanguage);
            base.Marshal(aTran, 6, excludedminversion);
            base.Marshal(aTran, 7, excludedmaxversion);
        }

		/// <summary>
		/// Unmarshal fires as part of the internal data retrieval cycle.
		/// Use it to unmarshal values from the SqlCommand object into your class properties.
		/// </summary>
		/// <param name="aTran">The SqlCommand object to unmarshal from.</param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Restores the eight fields by ref in index order; values read here skip SetProp.
			base.Unmarshal(aTran, ref m_moduleexclusion_id, 0);
			base.Unmarshal(aTran, ref m_application_id, 1);
			base.Unmarshal(aTran, ref m_moduleid, 2);
			base.Unmarshal(aTran, ref m_modulelanguage, 3);
			base.Unmarshal(aTran, ref m_excludedid, 4);
			base.Unmarshal(aTran, ref m_excludedlanguage, 5);
			base.Unmarshal(aTran, ref m_excludedminversion, 6);
			base.Unmarshal(aTran, ref m_excludedmaxversion, 7);
		}

		/// <summary>
		/// Retrieves an array of msi_moduleexclusion objects
		/// </summary>
		/// <param name="aTran">The Transaction object on which to operate.</param>
		/// <returns>Array of msi_moduleexclusion objects.</returns>
		public static msi_moduleexclusion[] RetrieveAll(Transaction aTran)
		{
			// Builds a new command on aTran, replacing any command already there, before setting
			// its text.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();			
			// The generic argument ties the lookup to this class's statics, which the static
			// constructor fills when RetrieveAll is first called.
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_moduleexclusion>.Namespace, Entity<msi_moduleexclusion>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

    #endregion Protected Methods
    }


    
}
