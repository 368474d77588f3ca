/*
 * Counts the rows of asm_application and returns that number. It goes through a one-column view
 * type, and that type's factory, marshalling, unmarshalling and parameter binding all work on
 * position 0.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.ViewLayer
{
    public class app_count : View<app_count> 
    {
        private int? _count = null;

        public int? count
        {
            get { return this._count; }
            set { this._count = value; this.SetProp("count"); }
        }

        public app_count() { }

        protected static app_count ObjectFactory(object[] aValues)
        {
            app_count anInstance = new app_count();

            // Writes the backing field directly, so SetProp is not called while the instance is
            // being built.
            anInstance._count       = (int?)(aValues[0] == DBNull.Value ? null : aValues[0]);

            return anInstance;
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@count",            DbType.Int32, 0);
        }

        protected override void Marshal(Transaction aTran) 
        {
            base.Marshal(aTran, 0,  this.count);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref this._count, 0);
        }

        // count the total app number in asm
        public static int RetreiveAppCount(Transaction tran) 
        {
            tran.Cmd = tran.ProviderFactory.CreateCommand();

            StringBuilder cmdText = new StringBuilder();
            cmdText.Append( "SELECT COUNT(application_id) ");
            cmdText.Append( "FROM [dbo].asm_application" );

            tran.Cmd.CommandText = cmdText.ToString();
            tran.Cmd.CommandType = CommandType.Text;
            BindParams(tran);
            app_count[] resultSet = app_count.ExecuteAndConstructArray(tran);
            // COUNT with no GROUP BY returns exactly one non-null row, so element 0 always exists
            // and .Value does not throw; an empty table gives 0.
            return resultSet[0].count.Value;
        }
    }
}
