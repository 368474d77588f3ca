/*
 * Maps rows of MSI patch data to objects and back through the Entity base class. Unlike the
 * string-only sibling entities, it holds three nullable integers and a binary header. The static
 * constructor sets Namespace and the script ids for SQL lookup. BindParams, ObjectFactory, Marshal
 * and Unmarshal share the column order patch_id, application_id, file_, sequence, patchsize,
 * attributes, header and streamref_, at positions 0 to 7. RetrieveAll loads its script and leaves
 * building the array to ExecuteAndConstructArray. Hash computes a checksum string for the table.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_patch : Entity<msi_patch>
    {
        /// <summary>
        /// Reading or writing key_id goes to patch_id, including its SetProp call.
        /// </summary>
        public override int key_id { get { return patch_id; } set { patch_id = value; } }
          
        static msi_patch()
        {
	// Runs once before the class is first used. RetrieveAll looks up its SQL with Namespace and
	// RetrieveAllSQL, so these values choose the script text.
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 15728897;
	RetrieveSQL = 15729153;
	RetrieveAllSQL = 15729409;
	RetrieveByValAndSQL = 15729410;
	RetrieveByValOrSQL = 15729411;
	UpdateSQL = 15729665;
	DeleteSQL = 15729921;

        }
        #region fields - mapping to the database for this entity

        int m_patch_id;
        int m_application_id;
        string m_file_;
        /// <summary>
        /// sequence, patchsize and attributes are nullable, so a NULL column is kept as null
        /// instead of being turned into 0.
        /// </summary>
        int? m_sequence = null;
        int? m_patchsize = null;
        int? m_attributes = null;
        byte[] m_header;
        string m_streamref_;

        #endregion fields - mapping to the database for this entity

	#region members - mapping to the database for this entity

        [SqlField]
        public int patch_id
        {
        	get { return m_patch_id; }
        	set {  m_patch_id = value; SetProp("patch_id"); }
        }

        [SqlField]
        public int application_id
        {
        	get { return m_application_id; }
        	set {  m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string file_
        {
        	get { return m_file_; }
        	set {  m_file_ = value; SetProp("file_"); }
        }

        [SqlField]
        public int? sequence
        {
        	get { return m_sequence; }
        	set {  m_sequence = value; SetProp("sequence"); }
        }

        [SqlField]
        public int? patchsize
        {
        	get { return m_patchsize; }
        	set {  m_patchsize = value; SetProp("patchsize"); }
        }

        [SqlField]
        public int? attributes
        {
        	get { return m_attributes; }
        	set {  m_attributes = value; SetProp("attributes"); }
        }

        [SqlField]
        public byte[] header
        {
        	get { return m_header; }
        	set {  m_header = value; SetProp("header"); }
        }

        [SqlField]
        public string streamref_
        {
        	get { return m_streamref_; }
        	set {  m_streamref_ = value; SetProp("streamref_"); }
        }

	#endregion members - mapping to the database for this entity
    
        public msi_patch()
        {
        }

        //
        // public methods

        public static string Hash(Transaction aTran)
        {   
           // aTran.Cmd is used right after this call, so Hash depends on CreateCommand having set
           // it.
           aTran.CreateCommand();

	    // Each row's BINARY_CHECKSUM is cast to BIGINT and scaled by 0x10000 (65536) before
	    // averaging, which keeps the fraction an integer AVG would lose. For example, checksums 1
	    // and 2 average to 98304 (1.5 × 65536) rather than 1. WITH (nolock) skips waiting on
	    // locks, so rows other transactions are still changing may be counted.
	    string SQLcmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[msi_patch] WITH (nolock)";

            aTran.Cmd.CommandText = SQLcmd;
            aTran.Cmd.CommandType = CommandType.Text;

            object o = aTran.Cmd.ExecuteScalar();

            // An empty table makes AVG NULL, which is returned as "null". Otherwise the scalar is
            // a string because of the NVARCHAR cast.
            if (o is DBNull)
                return "null";
            else
                return (string)o;   
	    
        }	

        //
        // retrieve methods (static)

        /// <summary>
        /// THIS METHOD MUST NOT BU PUBLIC, to prevent the construction of objects that are not in the cache
        /// Any new object must go into the cache. An object, being not NEW, will be constructed in this method
        /// Any object constructed here will reflect its value in the database.
        /// </summary>
        /// <param name="aValues">The values.</param>
        /// <returns></returns>
        protected static msi_patch ObjectFactory(object[] aValues)
        {
            // patch_id and application_id are cast without a DBNull check, so they must be
            // present. Assigning through the properties calls SetProp for every column.
            return new msi_patch()
            {
                patch_id = (int)aValues[0],
                application_id = (int)aValues[1],
                file_ = aValues[2] == DBNull.Value ? null : (string)aValues[2],
                sequence = aValues[3] == DBNull.Value ? null : new int?((int)aValues[3]),
                patchsize = aValues[4] == DBNull.Value ? null : new int?((int)aValues[4]),
                attributes = aValues[5] == DBNull.Value ? null : new int?((int)aValues[5]),
                header = aValues[6] == DBNull.Value ? null : (byte[])aValues[6],
                streamref_ = aValues[7] == DBNull.Value ? null : (string)aValues[7]            };
        }

        //
        // binding and marshaling methods

        /// <summary>
        /// Binds the collection parameters.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Order matches the Marshal and Unmarshal positions. Nullable integers bind as Int32
            // like the ids, and the strings take 512.
            BindParam(aTran, "@patch_id", DbType.Int32);
            BindParam(aTran, "@application_id", DbType.Int32);
            BindParam(aTran, "@file_", DbType.String, 512);
            BindParam(aTran, "@sequence", DbType.Int32);
            BindParam(aTran, "@patchsize", DbType.Int32);
            BindParam(aTran, "@attributes", DbType.Int32);
            // header is bound as Binary with the largest size an int can express, so its declared
            // size puts no practical limit on the array.
            BindParam(aTran, "@header", DbType.Binary, int.MaxValue);
            BindParam(aTran, "@streamref_", DbType.String, 512);
        }

        /// <summary>
        /// marshals the specified a transaction.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected override void Marshal(Transaction aTran)
        {
            // Positions 0 to 7 must match BindParams, ObjectFactory and Unmarshal. The nullable
            // and byte[] values use Marshal overloads for those types.
            Marshal(aTran, 0, patch_id);
	    Marshal(aTran, 1, application_id);
	    Marshal(aTran, 2, file_);
	    Marshal(aTran, 3, sequence);
	    Marshal(aTran, 4, patchsize);
	    Marshal(aTran, 5, attributes);
	    Marshal(aTran, 6, header);
	    Marshal(aTran, 7, streamref_);

        }

        /// <summary>
        /// Unmarshals the specified a transaction.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills the fields by ref, so loading skips the setters and SetProp. This includes the
            // int? fields at positions 3 to 5 and the byte[] at 6.
            Unmarshal(aTran, ref m_patch_id, 0);
            Unmarshal(aTran, ref m_application_id, 1);
            Unmarshal(aTran, ref m_file_, 2);
            Unmarshal(aTran, ref m_sequence, 3);
            Unmarshal(aTran, ref m_patchsize, 4);
            Unmarshal(aTran, ref m_attributes, 5);
            Unmarshal(aTran, ref m_header, 6);
            Unmarshal(aTran, ref m_streamref_, 7);
        }

        /// <summary>
        /// Retrieves all.
        /// </summary>
        /// <param name="aTran">A tran.</param>
        /// <returns>An array of all objects</returns>
        public static msi_patch[] RetrieveAll(Transaction aTran)
        {
            // A fresh provider command replaces the one on aTran, then the RetrieveAll script is
            // loaded by Namespace and RetrieveAllSQL.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            // ExecuteAndConstructArray takes the command on aTran and returns the patch array.
            return ExecuteAndConstructArray(aTran);
        }
    }
}
