/*
 * Maps prod_component rows, each tying a named component to a product id, and keeps a per-database
 * cache of the ids of the components named "installer", "BOL" and "GUI" for one product.
 * ObjectFactory, Marshal, Unmarshal and BindParams share the column order component_id, component,
 * product_id. InstallerComponent, BOLComponent and GUIComponent all go through GetConstants.
 * GetConstants fills the cache on first use, or when a different product id is asked for. It
 * throws if any of the three names is missing.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_component : Entity<prod_component>
    {
        #region Schema Definition
        
        private Int32 m_component_id;
        
        private String m_component;
        
        private Int32 m_product_id;
        
        /// <summary>
        /// Holds one Constants entry per DBConfiguration, and each entry remembers only the product
        /// it was built for. Alternating product ids on the same database therefore rebuilds the
        /// entry on every switch.
        /// </summary>
        private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();
        
        static prod_component()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            
            CreateSQL = 17891585;
            
            RetrieveSQL = 17891841;
            
            RetrieveAllSQL = 17892097;
            
            RetrieveByValAndSQL = 17892098;
            
            RetrieveByValOrSQL = 17892099;
            
            UpdateSQL = 17892353;
            
            DeleteSQL = 17892609;
            
        }
        
        /// <summary>
        /// Setting the key goes through component_id, so SetProp still runs.
        /// </summary>
        public override int key_id
        {
            get
	    {
                return component_id;
            }
            set
            {
                component_id = value;
            }
        }
        
        [SqlField()]
        public int component_id
        {
            get
            {
                return m_component_id;
            }
            set
            {
                m_component_id = value;
                SetProp("component_id");
            }
        }
        
        [SqlField()]
        public String component
        {
            get
            {
                return m_component;
            }
            set
            {
                m_component = value;
                SetProp("component");
            }
        }
        
        [SqlField()]
        public int product_id
        {
            get
            {
                return m_product_id;
            }
            set
            {
                m_product_id = value;
                SetProp("product_id");
            }
        }
        #endregion
        
        #region Constructors
        public prod_component()
        {
        }
        #endregion
        #region Public and overridden methods
        /// <summary>
        /// Fingerprints the table. Each row's BINARY_CHECKSUM is scaled by 0x10000 before the
        /// integer AVG, so fractional parts of the average survive. An empty table gives NULL,
        /// which is returned as "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            const string aSqlScript = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                                      "FROM [dbo].[prod_component] WITH (nolock)";
            aTran.Cmd.CommandText = aSqlScript;
            aTran.Cmd.CommandType = CommandType.Text;
            var hashResult = aTran.Cmd.ExecuteScalar();
            if (hashResult == DBNull.Value)
            {
                return ("null");
            }
            return (String)(hashResult);
        }
            
        protected static prod_component ObjectFactory(object[] aValues)
        {
            return new prod_component
            {
                            component_id = (Int32)(aValues[0]),
            component = (String)(aValues[1]),
            product_id = (Int32)(aValues[2]),
            };
        }
        
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@component_id", DbType.Int32);
            BindParam(aTran, "@component", DbType.String, 128);
            BindParam(aTran, "@product_id", DbType.Int32);
        }
        
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, component_id);
            Marshal(aTran, 1, component);
            Marshal(aTran, 2, product_id);
        }
        
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_component_id, 0);
            Unmarshal(aTran, ref m_component, 1);
            Unmarshal(aTran, ref m_product_id, 2);
        }
        
        public static prod_component[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion

        #region Constants
        internal static Constants GetConstants(Transaction aTran, int product_id)
        {
            Constants constants;
            // Fast path without the lock. A cached entry is accepted only when it was built for
            // this product_id.
            if (!_constants.TryGetData(aTran.DBConfiguration, out constants) || constants.mProductId != product_id)
            {
                lock (typeof(asm_manifest_type))
                {
                    // Checked again under the lock because another thread may have filled the
                    // entry while this one waited, which keeps the lookup from running twice.
                    if (!_constants.TryGetData(aTran.DBConfiguration, out constants) || constants.mProductId != product_id)
                    {
                        constants = new Constants();
                        constants.mProductId = product_id;
                        // The query entity carries only product_id, and that object is what Lookup
                        // receives.
                        prod_component query = new prod_component();
                        query.product_id = product_id;
                        prod_component[] items = query.Lookup(aTran);
                        // Matching is case-sensitive and other component names are ignored. A
                        // later row with the same name overwrites an earlier one. Example: for
                        // product 7, rows installer→3, BOL→4, GUI→5 and docs→6 give ids 3, 4 and 5
                        // with mProductId 7.
                        foreach (prod_component item in items)
                        {
                            if (item.component.CompareTo("installer") == 0)
                            {
                                constants.mInstallerComponent = item.component_id;
                            }
                            else if (item.component.CompareTo("BOL") == 0)
                            {
                                constants.mBOLComponent = item.component_id;
                            }
                            else if (item.component.CompareTo("GUI") == 0)
                            {
                                constants.mGUIComponent = item.component_id;
                            }
                        }
                        // Zero stands for not found, so a component whose id really is 0 also
                        // fails this check. Throwing here leaves the cache untouched, so the next
                        // call queries again.
                        if (constants.mInstallerComponent == 0 || constants.mBOLComponent == 0 || constants.mGUIComponent == 0)
                        {
                            throw new DataBasedException("Table prod_component has invalid data");
                        }
                        _constants.SetData(aTran.DBConfiguration, constants, false);
                    }
                }
            }
            return constants;
        }

        /// <summary>
        /// Each accessor may query the database on a cache miss and passes on the
        /// DataBasedException from GetConstants.
        /// </summary>
        public static int InstallerComponent(Transaction aTran, int product_id)
        {
            return GetConstants(aTran, product_id).mInstallerComponent;
        }

        public static int BOLComponent(Transaction aTran, int product_id)
        {
            return GetConstants(aTran, product_id).mBOLComponent;
        }

        public static int GUIComponent(Transaction aTran, int product_id)
        {
            return GetConstants(aTran, product_id).mGUIComponent;
        }

        /// <summary>
        /// The cache payload: three component ids plus mProductId, which tags the product they were
        /// read for.
        /// </summary>
        internal class Constants
        {
            public int mInstallerComponent;
            public int mBOLComponent;
            public int mGUIComponent;
            public int mProductId;

            public Constants()
            {
            }
        }
        #endregion
    }
}
