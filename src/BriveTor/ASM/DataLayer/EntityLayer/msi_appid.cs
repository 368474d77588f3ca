/*
 * Maps a row of dbo.msi_appid, keyed by appid_id and carrying an application_id, an appid string,
 * four more text columns and two nullable integers. Nine columns flow in one order, positions 0 to
 * 8, through ObjectFactory's array, the BindParams list and the Marshal and Unmarshal calls. The
 * two ids are required integers, while the other seven accept database NULL. The static
 * constructor's script ids drive RetrieveAll, and Hash summarizes the whole table independently of
 * those scripts.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_appid : Entity<msi_appid>
    {
        /// <summary>
        /// These assignments target the Entity&lt;msi_appid&gt; statics. Reading those statics
        /// directly through Entity&lt;msi_appid&gt; does not trigger this constructor, whereas
        /// calling msi_appid.RetrieveAll or new msi_appid() does.
        /// </summary>
        static msi_appid()  
        {
            Entity<msi_appid>.Namespace        = SqlScripts.BriveTorNamespace;
            Entity<msi_appid>.CreateSQL        = 11206913;
            Entity<msi_appid>.RetrieveSQL      = 11207169;
            Entity<msi_appid>.RetrieveAllSQL   = 11207425;
            Entity<msi_appid>.RetrieveByValAndSQL    = 11207426;
            Entity<msi_appid>.RetrieveByValOrSQL    = 11207427;
            Entity<msi_appid>.UpdateSQL        = 11207681;
            Entity<msi_appid>.DeleteSQL        = 11207937;
        }

        /// <summary>
        /// Only appid_id identifies the row to the base class; application_id is an ordinary
        /// column.
        /// </summary>
        public override int key_id
        {
            get  
            {
                return appid_id;
            }
            set  
            {
                appid_id = value;
            }
        }  //key_id

        private int m_appid_id;

        [SqlField]
        public int appid_id
        {
            get
            {
                return m_appid_id;
            }
            set
            {
                m_appid_id  =  value;
                SetProp("appid_id");
            }
        } //appid_id

        private int m_application_id;

        [SqlField]
        public int application_id
        {
            get
            {
                return m_application_id;
            }
            set
            {
                m_application_id  =  value;
                SetProp("application_id");
            }
        } //application_id

        private string m_appid;

        [SqlField]
        public string appid
        {
            get
            {
                return m_appid;
            }
            set
            {
                m_appid  =  value;
                SetProp("appid");
            }
        } //appid

        private string m_remoteservername;

        [SqlField]
        public string remoteservername
        {
            get
            {
                return m_remoteservername;
            }
            set
            {
                m_remoteservername  =  value;
                SetProp("remoteservername");
            }
        } //remoteservername

        private string m_localservice;

        [SqlField]
        public string localservice
        {
            get
            {
                return m_localservice;
            }
            set
            {
                m_localservice  =  value;
                SetProp("localservice");
            }
        } //localservice

        private string m_serviceparameters;

        [SqlField]
        public string serviceparameters
        {
            get
            {
                return m_serviceparameters;
            }
            set
            {
                m_serviceparameters  =  value;
                SetProp("serviceparameters");
            }
        } //serviceparameters

        private string m_dllsurrogate;

        [SqlField]
        public string dllsurrogate
        {
            get
            {
                return m_dllsurrogate;
            }
            set
            {
                m_dllsurrogate  =  value;
                SetProp("dllsurrogate");
            }
        } //dllsurrogate

        /// <summary>
        /// The nullable ints start as null, matching what ObjectFactory assigns when the column is
        /// DBNull.
        /// </summary>
        private int? m_activateatstorage = null;

        [SqlField]
        public int? activateatstorage
        {
            get
            {
                return m_activateatstorage;
            }
            set
            {
                m_activateatstorage  =  value;
                SetProp("activateatstorage");
            }
        } //activateatstorage

        private int? m_runasinteractiveuser = null;

        [SqlField]
        public int? runasinteractiveuser
        {
            get
            {
                return m_runasinteractiveuser;
            }
            set
            {
                m_runasinteractiveuser  =  value;
                SetProp("runasinteractiveuser");
            }
        } //runasinteractiveuser
        public msi_appid() { }

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) covers every column of each row, so edits to any of the nine
            // fields feed into the average.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_appid] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if ( DBNull.Value == o ) { return "null"; }
            return (string)o;
        }

        protected static msi_appid ObjectFactory(object[] aValues)
        { 
            // Each of the seven nullable columns is tested against DBNull.Value: strings become
            // null, and the two ints become new int?() with no value. A non-null int column is
            // unboxed with (int), so its database type must be a 32-bit integer or the cast
            // throws.
            return new msi_appid {
                appid_id = (int)aValues[0],application_id = (int)aValues[1],appid = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],remoteservername = (aValues[3] == DBNull.Value) ? null : (string)aValues[3],localservice = (aValues[4] == DBNull.Value) ? null : (string)aValues[4],serviceparameters = (aValues[5] == DBNull.Value) ? null : (string)aValues[5],dllsurrogate = (aValues[6] == DBNull.Value) ? null : (string)aValues[6],activateatstorage = (aValues[7] == DBNull.Value) ? new int?() : (int)aValues[7],runasinteractiveuser = (aValues[8] == DBNull.Value) ? new int?() : (int)aValues[8]
            };
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@appid_id", DbType.Int32, 0);
            BindParam(aTran, "@application_id", DbType.Int32, 0);
            // The string lengths passed are 512 for appid and 1024 for the four other text
            // parameters. The two nullable ints are bound as Int32, like the keys.
            BindParam(aTran, "@appid", DbType.String, 512);
            BindParam(aTran, "@remoteservername", DbType.String, 1024);
            BindParam(aTran, "@localservice", DbType.String, 1024);
            BindParam(aTran, "@serviceparameters", DbType.String, 1024);
            BindParam(aTran, "@dllsurrogate", DbType.String, 1024);
            BindParam(aTran, "@activateatstorage", DbType.Int32, 0);
            BindParam(aTran, "@runasinteractiveuser", DbType.Int32, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0,appid_id);
            Marshal(aTran, 1,application_id);
            Marshal(aTran, 2,appid);
            Marshal(aTran, 3,remoteservername);
            Marshal(aTran, 4,localservice);
            Marshal(aTran, 5,serviceparameters);
            Marshal(aTran, 6,dllsurrogate);
            // Positions 7 and 8 pass int? values that may be null; positions 2 to 6 pass strings
            // that may be null, as ObjectFactory allows.
            Marshal(aTran, 7,activateatstorage);
            Marshal(aTran, 8,runasinteractiveuser);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_appid_id, 0);
            Unmarshal(aTran, ref m_application_id, 1);
            Unmarshal(aTran, ref m_appid, 2);
            Unmarshal(aTran, ref m_remoteservername, 3);
            Unmarshal(aTran, ref m_localservice, 4);
            Unmarshal(aTran, ref m_serviceparameters, 5);
            Unmarshal(aTran, ref m_dllsurrogate, 6);
            // Reading into m_activateatstorage and m_runasinteractiveuser by ref leaves their
            // setters unused, so no SetProp call records these loads.
            Unmarshal(aTran, ref m_activateatstorage, 7);
            Unmarshal(aTran, ref m_runasinteractiveuser, 8);
        }

        public static msi_appid[] RetrieveAll(Transaction aTran)
        {
            // Hash calls aTran.CreateCommand(), whereas this builds the command directly from
            // aTran.ProviderFactory. Both leave the executed command in aTran.Cmd.
            aTran.Cmd                     = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText         = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType         = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

    }

}
