#pragma warning disable 1591
using System.Linq;

namespace BriveTor.ASM.DataLayer.EntityLayer {
    
    
    /// <summary>
    /// There are no comments for prod_product_user_selected_moe_item_typeData in the schema.
    /// </summary>
    [System.Serializable]
    public partial class prod_product_user_selected_moe_item_type : BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type> {
        
        /// <summary>
        /// Statics of a generic type are separate for each closed Entity&lt;T&gt;, so this
        /// constructor sets the script ids for this entity only. Each id is passed with Namespace
        /// to GetSqlScript, as RetrieveAll shows, and must match a script registered there.
        /// </summary>
        static prod_product_user_selected_moe_item_type() {
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.CreateSQL = 23331073;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.RetrieveSQL = 23331329;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.RetrieveAllSQL = 23331585;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.RetrieveByValAndSQL = 23331586;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.RetrieveByValOrSQL = 23331587;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.UpdateSQL = 23331841;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selected_moe_item_type>.DeleteSQL = 23332097;
        }
        
        private int m_type_id;
        
        private string m_type_name;
        
        /// <summary>
        /// key_id exposes type_id as the generic key. The setter goes through the type_id property,
        /// so SetProp is still called.
        /// </summary>
        public override int key_id {
            get {
                return type_id;
            }
            set {
                type_id = value;
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int type_id {
            get {
                return m_type_id;
            }
            set {
                m_type_id = value;
                // SetProp receives the property name as a string literal, which must be kept equal
                // to the property name when it is renamed.
                SetProp("type_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string type_name {
            get {
                return m_type_name;
            }
            set {
                m_type_name = value;
                SetProp("type_name");
            }
        }
        
        public prod_product_user_selected_moe_item_type() {
        }
        
        /// <summary>
        /// Create a "hash" aggregate of all the contents of prod_product_user_selected_moe_item_type using the transaction aTran
        /// 
        /// A hash aggregate here is defined as follows:
        /// In a perfect world, it is a value guaranteed to be unique given all possible incarnations of the contents of a table.
        /// In our world here, its a value that given any particular content of a table will have an almost zero change of being exactly like another table.
        /// 
        /// The hash will change iff the contents also changes
        /// </summary>
        /// <param name="aTran">a transaction</param>
        /// <returns>a String containing the hash</returns>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is widened to BIGINT before it is multiplied by 0x10000
            // (65536), so the product cannot overflow int. A checksum of 2,000,000,000, for
            // example, becomes 131,072,000,000,000. Scaling before AVG also keeps sixteen bits of
            // the fraction that BIGINT averaging would drop: checksums 1 and 2 average to 1
            // unscaled, but 65536 and 131072 average to 98304, which is 1.5 × 65536. AVG does not
            // depend on row order, and the NOLOCK hint lets uncommitted rows count toward the
            // result.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_selected_moe_item_type] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives here as DBNull. It is returned as
            // the literal string "null" so callers get a string to compare rather than DBNull.
            if (System.DBNull.Value == result) {
                return "null";
            }
            else {
                // The SQL casts the aggregate to NVARCHAR(32), so the scalar is a string.
                // Thirty-two characters hold any BIGINT, whose longest form is 20 characters with
                // the sign.
                return ((string)(result));
            }
        }
        
        protected static prod_product_user_selected_moe_item_type ObjectFactory(object[] aValues) {
            // aValues holds the row's columns by position: index 0 is type_id and index 1 is
            // type_name. This is the same order used by BindParams, Marshal and Unmarshal. A
            // DBNull in either column makes its cast throw InvalidCastException.
            return new prod_product_user_selected_moe_item_type() {
                    type_id = ((int)(aValues[0])),
                    type_name = ((string)(aValues[1]))};
        }
        
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Both ints are bound with size 0 and type_name with -1. Keep this order the same as
            // the indices in Marshal and Unmarshal.
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@type_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@type_name", System.Data.DbType.String, -1);
        }
        
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            base.Marshal(aTran, 0, type_id);
            base.Marshal(aTran, 1, type_name);
        }
        
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Unmarshal writes the backing fields by ref and bypasses the property setters, so
            // loading a row never calls SetProp.
            base.Unmarshal(aTran, ref m_type_id, 0);
            base.Unmarshal(aTran, ref m_type_name, 1);
        }
        
        /// <summary>
        /// Retrieves all rows.
        /// </summary>
        /// <param name="aTran">The ASM-transaction used for this call</param>
        /// <returns>An array of prod_product_user_selected_moe_item_type objects</returns>
        public static prod_product_user_selected_moe_item_type[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // A new command replaces aTran.Cmd, so text and parameters from an earlier call on
            // aTran are not carried onto it.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            // The script is chosen by the Namespace and RetrieveAllSQL values set in the static
            // constructor.
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
    
    /// <summary>
    /// There are no comments for prod_product_user_selectionData in the schema.
    /// </summary>
    [System.Serializable]
    public partial class prod_product_user_selection : BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection> {
        
        /// <summary>
        /// Sets the script ids for prod_product_user_selection alone; each must match a script
        /// registered under Namespace.
        /// </summary>
        static prod_product_user_selection() {
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.CreateSQL = 23855361;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.RetrieveSQL = 23855617;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.RetrieveAllSQL = 23855873;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.RetrieveByValAndSQL = 23855874;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.RetrieveByValOrSQL = 23855875;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.UpdateSQL = 23856129;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_selection>.DeleteSQL = 23856385;
        }
        
        private int m_prod_product_user_selection_id;
        
        private string m_name;
        
        private string m_description;
        
        /// <summary>
        /// key_id maps to prod_product_user_selection_id. The setter goes through that property, so
        /// SetProp is still called.
        /// </summary>
        public override int key_id {
            get {
                return prod_product_user_selection_id;
            }
            set {
                prod_product_user_selection_id = value;
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int prod_product_user_selection_id {
            get {
                return m_prod_product_user_selection_id;
            }
            set {
                m_prod_product_user_selection_id = value;
                SetProp("prod_product_user_selection_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string name {
            get {
                return m_name;
            }
            set {
                m_name = value;
                SetProp("name");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string description {
            get {
                return m_description;
            }
            set {
                m_description = value;
                SetProp("description");
            }
        }
        
        public prod_product_user_selection() {
        }
        
        /// <summary>
        /// Create a "hash" aggregate of all the contents of prod_product_user_selection using the transaction aTran
        /// 
        /// A hash aggregate here is defined as follows:
        /// In a perfect world, it is a value guaranteed to be unique given all possible incarnations of the contents of a table.
        /// In our world here, its a value that given any particular content of a table will have an almost zero change of being exactly like another table.
        /// 
        /// The hash will change iff the contents also changes
        /// </summary>
        /// <param name="aTran">a transaction</param>
        /// <returns>a String containing the hash</returns>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.CreateCommand();
            // This is the same scaled-average checksum as the other entities, applied to
            // prod_product_user_selection. An empty table gives "null".
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_selection] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (System.DBNull.Value == result) {
                return "null";
            }
            else {
                return ((string)(result));
            }
        }
        
        protected static prod_product_user_selection ObjectFactory(object[] aValues) {
            // Only name and description map DBNull to null, so a NULL in either loads as a null
            // string instead of throwing. The key at index 0 is cast directly.
            return new prod_product_user_selection() {
                    prod_product_user_selection_id = ((int)(aValues[0])),
                    name = ((aValues[1] == System.DBNull.Value ? null : ((string)aValues[1]))),
                    description = ((aValues[2] == System.DBNull.Value ? null : ((string)aValues[2])))};
        }
        
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Both text parameters are bound with size -1. Order is 0 id, 1 name, 2 description,
            // matching Marshal and Unmarshal.
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@prod_product_user_selection_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@name", System.Data.DbType.String, -1);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@description", System.Data.DbType.String, -1);
        }
        
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            base.Marshal(aTran, 0, prod_product_user_selection_id);
            base.Marshal(aTran, 1, name);
            base.Marshal(aTran, 2, description);
        }
        
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Unmarshal writes the fields directly, so a loaded row does not call SetProp.
            base.Unmarshal(aTran, ref m_prod_product_user_selection_id, 0);
            base.Unmarshal(aTran, ref m_name, 1);
            base.Unmarshal(aTran, ref m_description, 2);
        }
        
        /// <summary>
        /// Retrieves all rows.
        /// </summary>
        /// <param name="aTran">The ASM-transaction used for this call</param>
        /// <returns>An array of prod_product_user_selection objects</returns>
        public static prod_product_user_selection[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
    
    /// <summary>
    /// There are no comments for prod_product_user_settingData in the schema.
    /// </summary>
    [System.Serializable]
    public partial class prod_product_user_setting : BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting> {
        
        /// <summary>
        /// Sets the script ids for prod_product_user_setting alone.
        /// </summary>
        static prod_product_user_setting() {
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.CreateSQL = 19267841;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.RetrieveSQL = 19268097;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.RetrieveAllSQL = 19268353;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.RetrieveByValAndSQL = 19268354;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.RetrieveByValOrSQL = 19268355;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.UpdateSQL = 19268609;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting>.DeleteSQL = 19268865;
        }
        
        private int m_product_user_setting_id;
        
        private int m_product_id;
        
        private int m_user_id;
        
        private int m_setting_id;
        
        private string m_value;
        
        /// <summary>
        /// key_id maps to product_user_setting_id, and the setter still reaches SetProp through
        /// that property.
        /// </summary>
        public override int key_id {
            get {
                return product_user_setting_id;
            }
            set {
                product_user_setting_id = value;
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int product_user_setting_id {
            get {
                return m_product_user_setting_id;
            }
            set {
                m_product_user_setting_id = value;
                SetProp("product_user_setting_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int product_id {
            get {
                return m_product_id;
            }
            set {
                m_product_id = value;
                SetProp("product_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int user_id {
            get {
                return m_user_id;
            }
            set {
                m_user_id = value;
                SetProp("user_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int setting_id {
            get {
                return m_setting_id;
            }
            set {
                m_setting_id = value;
                SetProp("setting_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string value {
            get {
                return m_value;
            }
            set {
                m_value = value;
                SetProp("value");
            }
        }
        
        public prod_product_user_setting() {
        }
        
        /// <summary>
        /// Create a "hash" aggregate of all the contents of prod_product_user_setting using the transaction aTran
        /// 
        /// A hash aggregate here is defined as follows:
        /// In a perfect world, it is a value guaranteed to be unique given all possible incarnations of the contents of a table.
        /// In our world here, its a value that given any particular content of a table will have an almost zero change of being exactly like another table.
        /// 
        /// The hash will change iff the contents also changes
        /// </summary>
        /// <param name="aTran">a transaction</param>
        /// <returns>a String containing the hash</returns>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.CreateCommand();
            // This is the scaled-average checksum over prod_product_user_setting. An empty table
            // gives "null".
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_setting] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (System.DBNull.Value == result) {
                return "null";
            }
            else {
                return ((string)(result));
            }
        }
        
        protected static prod_product_user_setting ObjectFactory(object[] aValues) {
            // Positions are 0 key, 1 product_id, 2 user_id, 3 setting_id and 4 value. Every cast
            // is direct, so a DBNull in any column throws InvalidCastException.
            return new prod_product_user_setting() {
                    product_user_setting_id = ((int)(aValues[0])),
                    product_id = ((int)(aValues[1])),
                    user_id = ((int)(aValues[2])),
                    setting_id = ((int)(aValues[3])),
                    value = ((string)(aValues[4]))};
        }
        
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@product_user_setting_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@product_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@user_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@setting_id", System.Data.DbType.Int32, 0);
            // @value is bound with size 2147483647 (int.MaxValue), while the other entities bind
            // unsized text with -1.
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@value", System.Data.DbType.String, 2147483647);
        }
        
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            base.Marshal(aTran, 0, product_user_setting_id);
            base.Marshal(aTran, 1, product_id);
            base.Marshal(aTran, 2, user_id);
            base.Marshal(aTran, 3, setting_id);
            base.Marshal(aTran, 4, value);
        }
        
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // The five fields are written by ref in the same 0–4 order as BindParams, and without
            // SetProp.
            base.Unmarshal(aTran, ref m_product_user_setting_id, 0);
            base.Unmarshal(aTran, ref m_product_id, 1);
            base.Unmarshal(aTran, ref m_user_id, 2);
            base.Unmarshal(aTran, ref m_setting_id, 3);
            base.Unmarshal(aTran, ref m_value, 4);
        }
        
        /// <summary>
        /// Retrieves all rows.
        /// </summary>
        /// <param name="aTran">The ASM-transaction used for this call</param>
        /// <returns>An array of prod_product_user_setting objects</returns>
        public static prod_product_user_setting[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
    
    /// <summary>
    /// There are no comments for prod_product_user_setting_vm_configurationData in the schema.
    /// </summary>
    [System.Serializable]
    public partial class prod_product_user_setting_vm_configuration : BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration> {
        
        /// <summary>
        /// Sets the script ids for prod_product_user_setting_vm_configuration alone.
        /// </summary>
        static prod_product_user_setting_vm_configuration() {
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.CreateSQL = 19333377;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.RetrieveSQL = 19333633;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.RetrieveAllSQL = 19333889;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.RetrieveByValAndSQL = 19333890;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.RetrieveByValOrSQL = 19333891;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.UpdateSQL = 19334145;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_product_user_setting_vm_configuration>.DeleteSQL = 19334401;
        }
        
        private int m_product_user_setting_vm_configuration_id;
        
        private int m_user_id;
        
        private string m_name;
        
        private string m_vm_config_xml;
        
        /// <summary>
        /// key_id maps to product_user_setting_vm_configuration_id, and the setter still reaches
        /// SetProp.
        /// </summary>
        public override int key_id {
            get {
                return product_user_setting_vm_configuration_id;
            }
            set {
                product_user_setting_vm_configuration_id = value;
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int product_user_setting_vm_configuration_id {
            get {
                return m_product_user_setting_vm_configuration_id;
            }
            set {
                m_product_user_setting_vm_configuration_id = value;
                SetProp("product_user_setting_vm_configuration_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int user_id {
            get {
                return m_user_id;
            }
            set {
                m_user_id = value;
                SetProp("user_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string name {
            get {
                return m_name;
            }
            set {
                m_name = value;
                SetProp("name");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string vm_config_xml {
            get {
                return m_vm_config_xml;
            }
            set {
                m_vm_config_xml = value;
                SetProp("vm_config_xml");
            }
        }
        
        public prod_product_user_setting_vm_configuration() {
        }
        
        /// <summary>
        /// Create a "hash" aggregate of all the contents of prod_product_user_setting_vm_configuration using the transaction aTran
        /// 
        /// A hash aggregate here is defined as follows:
        /// In a perfect world, it is a value guaranteed to be unique given all possible incarnations of the contents of a table.
        /// In our world here, its a value that given any particular content of a table will have an almost zero change of being exactly like another table.
        /// 
        /// The hash will change iff the contents also changes
        /// </summary>
        /// <param name="aTran">a transaction</param>
        /// <returns>a String containing the hash</returns>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.CreateCommand();
            // This is the scaled-average checksum over prod_product_user_setting_vm_configuration.
            // An empty table gives "null".
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_setting_vm_configuration] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (System.DBNull.Value == result) {
                return "null";
            }
            else {
                return ((string)(result));
            }
        }
        
        protected static prod_product_user_setting_vm_configuration ObjectFactory(object[] aValues) {
            // name and vm_config_xml are cast directly, so a NULL in either column throws
            // InvalidCastException instead of loading as null.
            return new prod_product_user_setting_vm_configuration() {
                    product_user_setting_vm_configuration_id = ((int)(aValues[0])),
                    user_id = ((int)(aValues[1])),
                    name = ((string)(aValues[2])),
                    vm_config_xml = ((string)(aValues[3]))};
        }
        
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@product_user_setting_vm_configuration_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@user_id", System.Data.DbType.Int32, 0);
            // name is bound with size 50. vm_config_xml is bound as DbType.Xml with size -1, so
            // the provider sends it as XML rather than plain text.
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@name", System.Data.DbType.String, 50);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@vm_config_xml", System.Data.DbType.Xml, -1);
        }
        
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            base.Marshal(aTran, 0, product_user_setting_vm_configuration_id);
            base.Marshal(aTran, 1, user_id);
            base.Marshal(aTran, 2, name);
            base.Marshal(aTran, 3, vm_config_xml);
        }
        
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // The fields are filled in the same 0–3 order as BindParams, without SetProp.
            base.Unmarshal(aTran, ref m_product_user_setting_vm_configuration_id, 0);
            base.Unmarshal(aTran, ref m_user_id, 1);
            base.Unmarshal(aTran, ref m_name, 2);
            base.Unmarshal(aTran, ref m_vm_config_xml, 3);
        }
        
        /// <summary>
        /// Retrieves all rows.
        /// </summary>
        /// <param name="aTran">The ASM-transaction used for this call</param>
        /// <returns>An array of prod_product_user_setting_vm_configuration objects</returns>
        public static prod_product_user_setting_vm_configuration[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
    
    /// <summary>
    /// This table lists all queues available in any given product. If a DNA is built on multiple physical servers then these queues could be available on any of them. This list basically serves the purpose of indicating what the system does exactly.
    /// </summary>
    [System.Serializable]
    public partial class prod_queue : BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue> {
        
        /// <summary>
        /// Sets the script ids for prod_queue alone.
        /// </summary>
        static prod_queue() {
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.CreateSQL = 19398913;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.RetrieveSQL = 19399169;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.RetrieveAllSQL = 19399425;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.RetrieveByValAndSQL = 19399426;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.RetrieveByValOrSQL = 19399427;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.UpdateSQL = 19399681;
            BriveTor.ASM.DataLayer.BaseLayer.Entity<prod_queue>.DeleteSQL = 19399937;
        }
        
        private int m_queue_id;
        
        private int m_product_id;
        
        private string m_identifier;
        
        private string m_name;
        
        private string m_description;
        
        /// <summary>
        /// key_id maps to queue_id, and the setter still reaches SetProp.
        /// </summary>
        public override int key_id {
            get {
                return queue_id;
            }
            set {
                queue_id = value;
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int queue_id {
            get {
                return m_queue_id;
            }
            set {
                m_queue_id = value;
                SetProp("queue_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int product_id {
            get {
                return m_product_id;
            }
            set {
                m_product_id = value;
                SetProp("product_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string identifier {
            get {
                return m_identifier;
            }
            set {
                m_identifier = value;
                SetProp("identifier");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string name {
            get {
                return m_name;
            }
            set {
                m_name = value;
                SetProp("name");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string description {
            get {
                return m_description;
            }
            set {
                m_description = value;
                SetProp("description");
            }
        }
        
        public prod_queue() {
        }
        
        /// <summary>
        /// Create a "hash" aggregate of all the contents of prod_queue using the transaction aTran
        /// 
        /// A hash aggregate here is defined as follows:
        /// In a perfect world, it is a value guaranteed to be unique given all possible incarnations of the contents of a table.
        /// In our world here, its a value that given any particular content of a table will have an almost zero change of being exactly like another table.
        /// 
        /// The hash will change iff the contents also changes
        /// </summary>
        /// <param name="aTran">a transaction</param>
        /// <returns>a String containing the hash</returns>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.CreateCommand();
            // This is the scaled-average checksum over prod_queue. An empty table gives "null".
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_queue] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (System.DBNull.Value == result) {
                return "null";
            }
            else {
                return ((string)(result));
            }
        }
        
        protected static prod_queue ObjectFactory(object[] aValues) {
            // Positions are 0 queue_id, 1 product_id, 2 identifier, 3 name and 4 description. All
            // casts are direct, so a DBNull in any text column throws.
            return new prod_queue() {
                    queue_id = ((int)(aValues[0])),
                    product_id = ((int)(aValues[1])),
                    identifier = ((string)(aValues[2])),
                    name = ((string)(aValues[3])),
                    description = ((string)(aValues[4]))};
        }
        
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@queue_id", System.Data.DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@product_id", System.Data.DbType.Int32, 0);
            // identifier and name are bound with size 128 and description with 512. The order must
            // match the indices in Marshal and Unmarshal.
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@identifier", System.Data.DbType.String, 128);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@name", System.Data.DbType.String, 128);
            BriveTor.ASM.DataLayer.BaseLayer.EntityBase.BindParam(aTran, "@description", System.Data.DbType.String, 512);
        }
        
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            base.Marshal(aTran, 0, queue_id);
            base.Marshal(aTran, 1, product_id);
            base.Marshal(aTran, 2, identifier);
            base.Marshal(aTran, 3, name);
            base.Marshal(aTran, 4, description);
        }
        
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // The fields are written by ref in the 0–4 order above, and loading does not call
            // SetProp.
            base.Unmarshal(aTran, ref m_queue_id, 0);
            base.Unmarshal(aTran, ref m_product_id, 1);
            base.Unmarshal(aTran, ref m_identifier, 2);
            base.Unmarshal(aTran, ref m_name, 3);
            base.Unmarshal(aTran, ref m_description, 4);
        }
        
        /// <summary>
        /// Retrieves all rows.
        /// </summary>
        /// <param name="aTran">The ASM-transaction used for this call</param>
        /// <returns>An array of prod_queue objects</returns>
        public static prod_queue[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
    
    public partial class prod_product_user_selection
    {
        /// <summary>
        /// Get a selection by its name, creating it if it does not exist
        /// </summary>
        public prod_product_user_selection GetSelectionByName(BaseLayer.Transaction tran, string selectionName)
        {
            // The filter is on name only. If several rows share the name, First returns whichever
            // one LookupWhere yields first.
            var lookup = LookupWhere(tran, BaseLayer.ClauseBuilder.MakeClause<prod_product_user_selection>(s => s.name == selectionName));

            if (lookup.Any()) return lookup.First();

            // Only name is set before Create. Description stays null and the key is left at its
            // default of 0.
            var built = new prod_product_user_selection { name = selectionName };
            built.Create(tran);

            // The row is read back after Create instead of returning built itself. Single throws
            // InvalidOperationException if the re-read finds no row or more than one.
            return built.Lookup(tran).Single();
        }
    }

    public partial class prod_product_user_setting
    {
        /// <summary>
        /// resets the image combinator to its default
        /// </summary>
        public void ResetImageCombinatorToDefault(BaseLayer.Transaction dal_tran)
        {
            // The script is read from an embedded resource by name, so this string has to match
            // the resource name exactly.
            var sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_setting_reset_image_combinator_to_default.sql");
            // No new command is made here, so dal_tran.Cmd must already exist. Only CommandText is
            // replaced; the CommandType and any parameters left by an earlier call on this command
            // stay as they are. The method reads no field of this instance.
            dal_tran.Cmd.CommandText = sql;
            dal_tran.Cmd.ExecuteNonQuery();
        }
    }
}
#pragma warning restore 1591
