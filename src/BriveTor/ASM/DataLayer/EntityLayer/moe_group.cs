/*
 * Maps rows of the moe_group table to and from an entity object and runs reporting queries about
 * groups. Each column has a backing field and a property whose setter stores the value and then
 * reports the property name through SetProp. ObjectFactory, BindParams, Marshal and Unmarshal all
 * list the eight columns in one order (group_id first, source_identifier last), so a column added
 * or moved must change in all four together. The static query methods load SQL text from embedded
 * resources, bind typed parameters, and copy each reader row into a small result class or a plain
 * list. The helpers at the end fill a group from name-keyed property dictionaries and pick type_id
 * from the Type enum.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{

	using System;
	using System.Text;
	using System.Data;
	using System.Data.Common;
	using System.Security.Cryptography;
	using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Collections.Generic;

	/// <summary>
	/// Entity row for one group; the base Entity&lt;moe_group&gt; receives the static script ids
	/// and the overridden Marshal and Unmarshal below.
	/// </summary>
	[Serializable]
	public class moe_group: Entity<moe_group>
	{
		// Constructor
		public moe_group() {}
		// Fields
			
		private System.Int64 m_group_id = 0;
		/// <summary>
		/// A new object starts with the current time in UTC rather than null; ObjectFactory and the
		/// Set* helpers overwrite it when a source value exists.
		/// </summary>
		private System.DateTime? m_creation_date = System.DateTime.Now.ToUniversalTime();
		private System.String m_domain = default(System.String);
		private System.Int64 m_entity_id = 0;
		private System.String m_name = default(System.String);
		private System.Int32 m_type_id = 0;
		private System.String m_unique_name = default(System.String);
		private System.String m_source_identifier = default(System.String);
		
		
		/// <summary>
		/// Runs once per type before first use and fills the static script settings that the data
		/// methods read.
		/// </summary>
		static moe_group()
		{
			// RetrieveAll passes this Namespace together with RetrieveAllSQL to
			// SqlScripts.Singleton.GetSqlScript to obtain its command text.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 9568513;
			RetrieveSQL = 9568769;
			RetrieveAllSQL = 9569025;
			RetrieveByValAndSQL = 9569026;
			RetrieveByValOrSQL = 9569027;
			UpdateSQL = 9569281;
			DeleteSQL = 9569537;
}
		// Entity key implementation
		public override int key_id
		{ 
			// The int key is not used by this entity; both accessors throw, so callers must use
			// long_key_id.
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The 64-bit key is group_id itself, so reading or writing long_key_id goes through the
		/// group_id property and its SetProp call.
		/// </summary>
		public override Int64 long_key_id
		{
			get { return this.group_id; }
			set { this.group_id = value; }
		}

		// Properties
			
		[SqlField()]
		public Int64 group_id
		{
			get{ return m_group_id;}
			set
			{ m_group_id = value;
				// Assigns the field first and then reports the change, so any code that SetProp
				// triggers already sees the new value.
				SetProp("group_id");}
		}
		
		[SqlField()]
		public DateTime? creation_date
		{
			get{ return m_creation_date;}
			set
			{ m_creation_date = value;
				// Null is allowed here; ObjectFactory stores null when the column holds DBNull.
				SetProp("creation_date");}
		}
		
		[SqlField()]
		public String domain
		{
			get{ return m_domain;}
			set
			{ m_domain = value;
				SetProp("domain");}
		}
		
		[SqlField()]
		public Int64 entity_id
		{
			get{ return m_entity_id;}
			set
			{ m_entity_id = value;
				SetProp("entity_id");}
		}
		
		[SqlField()]
		public String name
		{
			get{ return m_name;}
			set
			{ m_name = value;
				SetProp("name");}
		}
		
		[SqlField()]
		public Int32 type_id
		{
			get{ return m_type_id;}
			set
			{ m_type_id = value;
				// Holds a Type enum value cast to int, for example 3 for SccmCollection.
				SetProp("type_id");}
		}
		
		[SqlField()]
		public String unique_name
		{
			get{ return m_unique_name;}
			set
			{ m_unique_name = value;
				SetProp("unique_name");}
		}
		
		[SqlField()]
		public String source_identifier
		{
			get{ return m_source_identifier;}
			set
			{ m_source_identifier = value;
				SetProp("source_identifier");}
		}

		/// <summary>
		/// Returns a fingerprint of the whole table's contents as text, or the string "null" when
		/// the table is empty.
		/// </summary>
		public static String Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// BINARY_CHECKSUM(*) covers every column of each row; the result is widened to BIGINT,
			// scaled by 0x10000 (65536) and averaged as an integer. Two rows with checksums 1 and
			// 3 give 65536 and 196608, which average to 131072 and return "131072". WITH (nolock)
			// lets the read go through without waiting on other transactions' locks.
			string query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_group] WITH (nolock)";
			aTran.Cmd.CommandText = query;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();

			// AVG over zero rows yields SQL NULL, which arrives here as DBNull.Value.
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		// static methods
		protected static moe_group ObjectFactory(object[] aValues)
		{
			moe_group t = new moe_group();
			t.group_id = (System.Int64) aValues[0];
			// Only creation_date and domain turn DBNull into null; a DBNull in name, unique_name
			// or source_identifier fails the string cast with an InvalidCastException.
			t.creation_date = aValues[1] != DBNull.Value ? new System.Nullable<System.DateTime>((System.DateTime) aValues[1]) : null;
			t.domain = aValues[2] == DBNull.Value ? null : (System.String) aValues[2];
			t.entity_id = (System.Int64) aValues[3];
			t.name = (System.String) aValues[4];
			t.type_id = (System.Int32) aValues[5];
			t.unique_name = (System.String) aValues[6];
			t.source_identifier = (System.String) aValues[7];
			return t;
		}

		/// <summary>
		/// Declares the eight command parameters in the shared column order; the last argument is
		/// the size, -1 for the unbounded strings and 448 for source_identifier.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@group_id", System.Data.DbType.Int64, 0);
			BindParam(aTran, "@creation_date", System.Data.DbType.DateTime, 0);
			BindParam(aTran, "@domain", System.Data.DbType.String, -1);
			BindParam(aTran, "@entity_id", System.Data.DbType.Int64, 0);
			BindParam(aTran, "@name", System.Data.DbType.String, -1);
			BindParam(aTran, "@type_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@unique_name", System.Data.DbType.String, -1);
			BindParam(aTran, "@source_identifier", System.Data.DbType.String, 448);
		}

		/// <summary>
		/// Passes each property with its column position to the base class; the positions must
		/// match BindParams and ObjectFactory.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, group_id);
			base.Marshal(aTran, 1, creation_date);
			base.Marshal(aTran, 2, domain);
			base.Marshal(aTran, 3, entity_id);
			base.Marshal(aTran, 4, name);
			base.Marshal(aTran, 5, type_id);
			base.Marshal(aTran, 6, unique_name);
			base.Marshal(aTran, 7, source_identifier);
		}

		/// <summary>
		/// Reads values back by position straight into the backing fields through ref, so SetProp
		/// is not called for them.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_group_id, 0);
			base.Unmarshal(aTran, ref m_creation_date, 1);
			base.Unmarshal(aTran, ref m_domain, 2);
			base.Unmarshal(aTran, ref m_entity_id, 3);
			base.Unmarshal(aTran, ref m_name, 4);
			base.Unmarshal(aTran, ref m_type_id, 5);
			base.Unmarshal(aTran, ref m_unique_name, 6);
			base.Unmarshal(aTran, ref m_source_identifier, 7);
		}

		/// <summary>
		/// Gives the transaction a fresh command from its provider factory, sets the retrieve-all
		/// script as its text, and builds one entity per returned row through
		/// ExecuteAndConstructArray.
		/// </summary>
		public static moe_group[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( moe_group.Namespace, RetrieveAllSQL); 
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

	    /// <summary>
	    /// Group kinds stored in type_id; the Set* helpers below choose AdGroup, AdSom or
	    /// SccmCollection from these values.
	    /// </summary>
	    public enum Type : uint
	    {
	        AdGroup = 1,
	        AdSom = 2,
	        SccmCollection = 3
	    }

	    /// <summary>
	    /// Keeps only letters, digits and underscores so the module name can be pasted into SQL
	    /// text as an identifier. "app-mod 1" becomes "appmod1". char.IsLetterOrDigit also accepts
	    /// non-ASCII letters.
	    /// </summary>
	    private static string SafeModuleName(string moduleName)
	    {
	        // Null or empty comes back unchanged; String.Replace with a null replacement then
	        // removes the {MODULE_NAME} placeholder entirely.
	        if (string.IsNullOrEmpty(moduleName))
	            return moduleName;
	        var sb = new StringBuilder(moduleName.Length);
	        foreach (var c in moduleName)
	        {
	            if (char.IsLetterOrDigit(c) || c == '_')
	                sb.Append(c);
	        }
	        return sb.ToString();
	    }

	    /// <summary>
	    /// Lists every group with its type, source, instance and two counts, one GroupInfo per row;
	    /// an empty result gives an empty list.
	    /// </summary>
	    public static List<GroupInfo> GetGroups(Transaction transaction)
	    {
	        var result = new List<GroupInfo>();

	        // The command is disposed at the end of the block, and the reader is closed before the
	        // list is returned.
	        using (var cmd = transaction.CreateCommand())
	        {
				cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_group.get_groups.sql");


	            using (var reader = cmd.ExecuteReader())
	            {
	                // Ordinals are looked up once before the loop; GetOrdinal throws if the query
	                // stops returning any of these column names.
	                var groupIdOrd = reader.GetOrdinal("group_id");
	                var nameOrd = reader.GetOrdinal("name");
	                var domainOrd = reader.GetOrdinal("domain");
	                var uniqueNameOrd = reader.GetOrdinal("unique_name");
	                var typeOrd = reader.GetOrdinal("type");
	                var sourceOrd = reader.GetOrdinal("source");
	                var instanceOrd = reader.GetOrdinal("instance");
	                var installationsOrd = reader.GetOrdinal("installations");
	                var applicationsOrd = reader.GetOrdinal("applications");

	                while (reader.Read())
	                {
	                    var item = new GroupInfo();

	                    // Id and the two count columns are read without a DBNull check, so the
	                    // query must never return NULL in them.
	                    item.Id = reader.GetInt64(groupIdOrd);
	                    item.Name = reader.IsDBNull(nameOrd) ? null : reader.GetString(nameOrd);
	                    item.Domain = reader.IsDBNull(domainOrd) ? null : reader.GetString(domainOrd);
	                    item.UniqueName = reader.IsDBNull(uniqueNameOrd) ? null : reader.GetString(uniqueNameOrd);
	                    item.Type = reader.IsDBNull(typeOrd) ? null : reader.GetString(typeOrd);
	                    item.Source = reader.IsDBNull(sourceOrd) ? null : reader.GetString(sourceOrd);
	                    item.Instance = reader.IsDBNull(instanceOrd) ? null : reader.GetString(instanceOrd);
	                    item.Installations = reader.GetInt32(installationsOrd);
	                    item.Applications = reader.GetInt32(applicationsOrd);

	                    result.Add(item);
	                }

	            }
	        }

	        return result;
	    }
	    /// <summary>
	    /// Row shape for GetGroups; text columns may be null, while the numeric ones are always
	    /// filled.
	    /// </summary>
	    public class GroupInfo
	    {
	        public Int64 Id { get; set; }
	        public String Name { get; set; }
	        public String Domain { get; set; }
	        public String UniqueName { get; set; }
	        public String Type { get; set; }
	        public Int32 Installations { get; set; }
	        public Int32 Applications { get; set; }
	        public String Source { get; set; }
	        public String Instance { get; set; }
	    }

	    /// <summary>
	    /// Lists groups with package and application counts, optionally narrowed by group type.
	    /// </summary>
	    public static List<GroupInfo2> GetGroups2(Transaction transaction, string type)
	    {
	        var result = new List<GroupInfo2>();

	        using (var cmd = transaction.CreateCommand())
	        {
				cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_group.get_groups2.sql");

	            var pType = cmd.CreateParameter();
	            pType.ParameterName = "@group_type";
	            pType.DbType = DbType.String;
	            // A null or empty type is sent as DBNull, which the SQL script receives as NULL in
	            // @group_type.
	            if (!string.IsNullOrEmpty(type))
	                pType.Value = type;
	            else
	                pType.Value = DBNull.Value;
                cmd.Parameters.Add(pType);

	            using (var reader = cmd.ExecuteReader())
	            {
	                var nameOrd = reader.GetOrdinal("name");
	                var domainOrd = reader.GetOrdinal("domain");
	                var uniqueNameOrd = reader.GetOrdinal("unique_name");
	                var typeOrd = reader.GetOrdinal("type");
	                var packagesOrd = reader.GetOrdinal("packages");
	                var applicationsOrd = reader.GetOrdinal("applications");

	                while (reader.Read())
	                {
	                    var item = new GroupInfo2();

	                    item.Name = reader.IsDBNull(nameOrd) ? null : reader.GetString(nameOrd);
	                    item.Domain = reader.IsDBNull(domainOrd) ? null : reader.GetString(domainOrd);
	                    item.UniqueName = reader.IsDBNull(uniqueNameOrd) ? null : reader.GetString(uniqueNameOrd);
	                    item.Type = reader.IsDBNull(typeOrd) ? null : reader.GetString(typeOrd);
	                    item.Packages = reader.GetInt32(packagesOrd);
	                    item.Applications = reader.GetInt32(applicationsOrd);

	                    result.Add(item);
	                }

	            }
	        }

	        return result;
	    }
	    /// <summary>
	    /// Row shape for GetGroups2; Users and Computers are not filled by GetGroups2 and stay 0.
	    /// </summary>
	    public class GroupInfo2
	    {
	        public String Name { get; set; }
	        public String Domain { get; set; }
	        public String UniqueName { get; set; }
	        public String Type { get; set; }
	        public Int32 Packages { get; set; }
	        public Int32 Applications { get; set; }
	        public Int32 Users { get; set; }
	        public Int32 Computers { get; set; }
	    }
	
	    public static List<AppRagInfo> GetAppRags(Transaction transaction,
	                                              Int32? user_id,
	                                              String type,
	                                              IEnumerable<string> unique_names,
	                                              String module_name,
	                                              Int32? pre_image_id,
	                                              Int32? image_id,
	                                              Int32 report_id,
	                                              bool tree)
	    {
	        var result = new List<AppRagInfo>();

	        using (var cmd = transaction.CreateCommand())
	        {
				cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_group.get_app_rags.sql");
	            // The module name is sanitized by SafeModuleName before it is spliced into the SQL
	            // text; every other input travels as a typed parameter.
	            cmd.CommandText = cmd.CommandText.Replace("{MODULE_NAME}", SafeModuleName(module_name));

	            var pUserId = cmd.CreateParameter();
	            pUserId.ParameterName = "@user_id";
	            pUserId.DbType = DbType.Int32;
	            if (user_id.HasValue)
	                pUserId.Value = user_id.Value;
	            else
	                pUserId.Value = DBNull.Value;
	            cmd.Parameters.Add(pUserId);

	            var pGroupType = cmd.CreateParameter();
	            pGroupType.ParameterName = "@group_type";
	            pGroupType.DbType = DbType.String;
	            // The type string is sent exactly as given, with no DBNull conversion for null.
	            pGroupType.Value = type;
	            cmd.Parameters.Add(pGroupType);

	            var pGroupTree = cmd.CreateParameter();
	            pGroupTree.ParameterName = "@group_tree";
	            pGroupTree.DbType = DbType.Boolean;
	            pGroupTree.Value = tree;
	            cmd.Parameters.Add(pGroupTree);

	            // Unique names go to the server as one XML value instead of one parameter per
	            // name, so the list can have any length.
	            var pGroupUniqueNames = cmd.CreateParameter();
	            pGroupUniqueNames.ParameterName = "@group_unique_names";
	            pGroupUniqueNames.DbType = DbType.Xml;
	            if (unique_names != null)
	            {
	                // The writer emits UTF-16 text, and the bytes are decoded with the same
	                // encoding below, so the declaration and the string agree.
	                var enc = new UnicodeEncoding();

	                using (var ms = new MemoryStream())
	                using (var xtw = new XmlTextWriter(ms, enc))
	                {
	                    // Writes a declaration marked standalone, then a root element holding one
	                    // n element per name; ["A","B"] becomes <root><n>A</n><n>B</n></root>.
	                    // Names are escaped by the writer.
	                    xtw.WriteStartDocument(true);
	                    xtw.WriteStartElement("root");
	                    foreach (var item in unique_names)
	                    {
	                        xtw.WriteElementString("n", item);
	                    }
                        xtw.WriteEndElement();
                        xtw.WriteEndDocument();
                        // Flushing before ToArray is needed, or buffered text would be missing
                        // from the stream's bytes.
                        xtw.Flush();
	                    pGroupUniqueNames.Value = enc.GetString(ms.ToArray());
                    }
                }
	            else
	                pGroupUniqueNames.Value = DBNull.Value;
                cmd.Parameters.Add(pGroupUniqueNames);

                var pPreImageId = cmd.CreateParameter();
	            pPreImageId.ParameterName = "@pre_image_id";
	            pPreImageId.DbType = DbType.Int32;
	            if (pre_image_id.HasValue)
	                pPreImageId.Value = pre_image_id;
	            else
	                pPreImageId.Value = DBNull.Value;
	            cmd.Parameters.Add(pPreImageId);

	            var pImageId = cmd.CreateParameter();
	            pImageId.ParameterName = "@image_id";
	            pImageId.DbType = DbType.Int32;
	            if (image_id.HasValue)
	                pImageId.Value = image_id;
	            else
	                pImageId.Value = DBNull.Value;
	            cmd.Parameters.Add(pImageId);

	            var pReportId = cmd.CreateParameter();
	            pReportId.ParameterName = "@report_id";
	            pReportId.DbType = DbType.Int32;
	            // report_id is required and always sent as a value.
	            pReportId.Value = report_id;
	            cmd.Parameters.Add(pReportId);

	            using (var reader = cmd.ExecuteReader())
	            {
	                var uniqueNameOrd = reader.GetOrdinal("unique_name");
	                var nameOrd = reader.GetOrdinal("name");
	                var domainOrd = reader.GetOrdinal("domain");
	                var typeOrd = reader.GetOrdinal("type");
	                var childOrd = reader.GetOrdinal("child");
	                var computersOrd = reader.GetOrdinal("computers");
	                var usersOrd = reader.GetOrdinal("users");
	                var redAppsOrd = reader.GetOrdinal("red_apps");
	                var amberAppsOrd = reader.GetOrdinal("amber_apps");
	                var greenAppsOrd = reader.GetOrdinal("green_apps");
	                var lockedAppsOrd = reader.GetOrdinal("locked_apps");
	                var unknownAppsOrd = reader.GetOrdinal("unknown_apps");

	                // Each row yields one AppRagInfo; an empty result gives an empty list.
	                while (reader.Read())
	                {
	                    var item = new AppRagInfo();

	                    item.UniqueName = reader.IsDBNull(uniqueNameOrd) ? null : reader.GetString(uniqueNameOrd);
	                    item.Name = reader.IsDBNull(nameOrd) ? null : reader.GetString(nameOrd);
	                    item.Domain = reader.IsDBNull(domainOrd) ? null : reader.GetString(domainOrd);
	                    item.Type = reader.IsDBNull(typeOrd) ? null : reader.GetString(typeOrd);
	                    // The child column is an integer flag; any nonzero value means true.
	                    item.Child = reader.GetInt32(childOrd) != 0;
	                    item.Computers = reader.GetInt32(computersOrd);
	                    item.Users = reader.GetInt32(usersOrd);
	                    item.RedApps = reader.GetInt32(redAppsOrd);
	                    item.AmberApps = reader.GetInt32(amberAppsOrd);
	                    item.GreenApps = reader.GetInt32(greenAppsOrd);
	                    item.LockedApps = reader.GetInt32(lockedAppsOrd);
	                    item.UnknownApps = reader.GetInt32(unknownAppsOrd);

	                    result.Add(item);
	                }
                }
            }
	        return result;
	    }

	    /// <summary>
	    /// Row shape for GetAppRags; TotalApps is derived, not read from the database.
	    /// </summary>
	    public class AppRagInfo
	    {
	        public String Name { get; set; }
	        public String Domain { get; set; }
	        public String UniqueName { get; set; }
	        public String Type { get; set; }
	        public Boolean Child { get; set; }
	        public Int32 Users { get; set; }
	        public Int32 Computers { get; set; }
	        public Int32 GreenApps { get; set; }
	        public Int32 AmberApps { get; set; }
	        public Int32 RedApps { get; set; }
	        public Int32 LockedApps { get; set; }
	        public Int32 UnknownApps { get; set; }
	        /// <summary>
	        /// Sums the five state counts: 2 green, 1 amber, 3 red, 0 locked and 4 unknown give 10.
	        /// </summary>
	        public Int32 TotalApps { get { return GreenApps + AmberApps + RedApps + LockedApps + UnknownApps; } }
	    }

	    /// <summary>
	    /// Returns the sticky_application_id of each application in one group for one report,
	    /// optionally limited to a single RAG state through chart_rag.
	    /// </summary>
	    public static List<int> GetAppsByRag(Transaction transaction,
	                                              string type,
	                                              String unique_name,
	                                              String module_name,
	                                              Int32? pre_image_id,
	                                              Int32? image_id,
	                                              Int32 report_id,
                                                  Int32? chart_rag)
	    {
	        var result = new List<int>();

	        using (var cmd = transaction.CreateCommand())
	        {
				cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_group.get_apps_by_rag.sql");
                // The same sanitizing as in GetAppRags guards the spliced module name.
                cmd.CommandText = cmd.CommandText.Replace("{MODULE_NAME}", SafeModuleName(module_name));

	            var pGroupType = cmd.CreateParameter();
	            pGroupType.ParameterName = "@group_type";
	            pGroupType.DbType = DbType.String;
	            pGroupType.Value = type;
	            cmd.Parameters.Add(pGroupType);

	            var pGroupUniqueName = cmd.CreateParameter();
	            pGroupUniqueName.ParameterName = "@group_unique_name";
	            pGroupUniqueName.DbType = DbType.String;
	            pGroupUniqueName.Value = unique_name;
	            cmd.Parameters.Add(pGroupUniqueName);

	            var pPreImageId = cmd.CreateParameter();
	            pPreImageId.ParameterName = "@pre_image_id";
	            pPreImageId.DbType = DbType.Int32;
	            if (pre_image_id.HasValue)
	                pPreImageId.Value = pre_image_id;
	            else
	                pPreImageId.Value = DBNull.Value;
	            cmd.Parameters.Add(pPreImageId);

	            var pImageId = cmd.CreateParameter();
	            pImageId.ParameterName = "@image_id";
	            pImageId.DbType = DbType.Int32;
	            if (image_id.HasValue)
	                pImageId.Value = image_id;
	            else
	                pImageId.Value = DBNull.Value;
	            cmd.Parameters.Add(pImageId);

	            var pReportId = cmd.CreateParameter();
	            pReportId.ParameterName = "@report_id";
	            pReportId.DbType = DbType.Int32;
	            pReportId.Value = report_id;
	            cmd.Parameters.Add(pReportId);

	            var pChartRag = cmd.CreateParameter();
	            pChartRag.ParameterName = "@chart_rag";
	            pChartRag.DbType = DbType.Int32;
                // A null chart_rag is sent as NULL.
                if (chart_rag.HasValue)
                    pChartRag.Value = chart_rag.Value;
                else
                    pChartRag.Value = DBNull.Value;
	            cmd.Parameters.Add(pChartRag);

	            using (var reader = cmd.ExecuteReader())
	            {
	                var sa_ord = reader.GetOrdinal("sticky_application_id");

	                // Each row must hold a non-null integer id; GetInt32 throws on DBNull.
	                while (reader.Read())
	                {
	                    result.Add(reader.GetInt32(sa_ord));
	                }
	            }
	        }

	        return result;
	    }

	    /// <summary>
	    /// Returns the text of the first column of every row the get_parents script yields for one
	    /// group, in the order the query gives them.
	    /// </summary>
	    public static List<string> GetParents(Transaction transaction,
	                                                          string type,
	                                                          String unique_name)
	    {
	        var result = new List<string>();

	        using (var cmd = transaction.CreateCommand())
	        {
				cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_group.get_parents.sql");

	            var pGroupType = cmd.CreateParameter();
	            pGroupType.ParameterName = "@group_type";
	            pGroupType.DbType = DbType.String;
	            pGroupType.Value = type;
	            cmd.Parameters.Add(pGroupType);

	            var pGroupUniqueName = cmd.CreateParameter();
	            pGroupUniqueName.ParameterName = "@group_unique_name";
	            pGroupUniqueName.DbType = DbType.String;
	            pGroupUniqueName.Value = unique_name;
	            cmd.Parameters.Add(pGroupUniqueName);



	            using (var reader = cmd.ExecuteReader())
	            {
	                while (reader.Read())
	                {
	                    // Reads column 0 by position rather than by name; a DBNull there makes
	                    // GetString throw.
	                    result.Add(reader.GetString(0));
	                }
	            }
	        }

	        return result;
	    }

        #region Don'tTouchMap
        /// <summary>
        /// Sets the two values that tie this row to its source record, each through its property
        /// setter so both changes are reported.
        /// </summary>
        public void SetIdentifier(long entityId, string sourceIdentifier)
        {
            entity_id = entityId;
            source_identifier = sourceIdentifier;
        }

        /// <summary>
        /// Fills the entity from a property dictionary in which each key maps to a list and only
        /// the first element is used. UserGroupName and UniqueUserGroupName must be present, or the
        /// indexer throws KeyNotFoundException; the domain and creation date are optional.
        /// </summary>
        public void SetSccmPropertiesAsUserGroup(Dictionary<string, List<object>> values)
        {
            type_id = (int)Type.AdGroup;
            name = values["UserGroupName"][0].ToString();
            unique_name = values["UniqueUserGroupName"][0].ToString();
            if (values.ContainsKey("WindowsNTDomain"))
                domain = values["WindowsNTDomain"][0] as string;
            if (values.ContainsKey("CreationDate"))
                creation_date = (DateTime)values["CreationDate"][0];
        }

        /// <summary>
        /// Marks the group as SccmCollection and stores the given instance in domain; Name and
        /// UniqueName are required keys.
        /// </summary>
        public void SetSccmPropertiesAsCollection(Dictionary<string, List<object>> values, string instance)
        {
            type_id = (int)Type.SccmCollection;
            name = values["Name"][0].ToString();
            unique_name = values["UniqueName"][0].ToString();
            domain = instance;
        }

        /// <summary>
        /// Marks the group as AdSom, taking the unique name from CanonicalName and the domain from
        /// the argument.
        /// </summary>
        public void SetAdPropertiesAsSOM(Dictionary<string, List<object>> values, string adDomain)
        {
            type_id = (int)Type.AdSom;
            name = values["Name"][0].ToString();
            domain = adDomain;
            unique_name = values["CanonicalName"][0].ToString();
            // A trailing slash is removed and the trimmed canonical name then replaces name as
            // well: "a/b/" sets both to "a/b". Without a trailing slash, name keeps the Name
            // value.
            if (unique_name.EndsWith("/"))
                name = unique_name = unique_name.Substring(0, unique_name.Length - 1);
            if (values.ContainsKey("CreateTimeStamp"))
                creation_date = (DateTime)values["CreateTimeStamp"][0];
        }

        /// <summary>
        /// Marks the group as AdGroup; CommonName and SamAccountName are required keys.
        /// </summary>
        public void SetAdPropertiesAsGroup(Dictionary<string, List<object>> values, string adDomain, string adNetbiosDomain)
        {
            type_id = (int)Type.AdGroup;
            name = values["CommonName"][0].ToString();
            domain = adDomain;
            // Builds the unique name as the NetBIOS domain, a backslash, and the account name:
            // "DOM" and "admins" give "DOM\admins".
            unique_name = adNetbiosDomain + "\\" + values["SamAccountName"][0].ToString();
            if (values.ContainsKey("CreateTimeStamp"))
                creation_date = (DateTime)values["CreateTimeStamp"][0];
        }
        #endregion
    }
}
