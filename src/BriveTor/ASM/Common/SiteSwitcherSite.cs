/*
 * Holds one site entry: a name, a description, a server instance, a database name, a flag for SQL
 * login, and a SQL user and password. Each property just reads and writes its own private field
 * with no checks, so null and empty values are kept as given. The public read-write properties and
 * the implicit parameterless constructor meet XmlSerializer's requirements.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace BriveTor.ASM.Common
{
    public class SiteSwitcherSite
    {
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }


        private string _ServerInstance;
        public string ServerInstance
        {
            get
            {
                return _ServerInstance;
            }
            set
            {
                _ServerInstance = value;
            }
        }


        private string _ASMDatabase;
        /// <summary>
        /// DatabaseName is backed by _ASMDatabase, so the public name differs from the field name.
        /// </summary>
        public string DatabaseName
        {
            get
            {
                return _ASMDatabase;
            }
            set
            {
                _ASMDatabase = value;
            }
        }


        private bool _IsSQLLogin;
        /// <summary>
        /// UseSQLLogin is backed by _IsSQLLogin and is false until it is set.
        /// </summary>
        public bool UseSQLLogin
        {
            get
            {
                return _IsSQLLogin;
            }
            set
            {
                _IsSQLLogin = value;
            }
        }


        private string _SQLUser;
        public string SQLUser
        {
            get
            {
                return _SQLUser;
            }
            set
            {
                _SQLUser = value;
            }
        }


        private string _SQLPassword;

        public string SQLPassword
        {
            get
            {
                return _SQLPassword;
            }
            set
            {
                _SQLPassword = value;
            }
        }

    }



}
