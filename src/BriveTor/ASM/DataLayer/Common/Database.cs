/*
 * Builds a SQL Server connection from an instance, a database and optional credentials, and
 * returns it without opening it. The caller must open and dispose it.
 */
using System.Data.SqlClient;

namespace BriveTor.ASM.DataLayer.Common
{
    public class Database
    {
        public static SqlConnection GetConnection(string instance, string database, string user, string pwd)
        {
            SqlConnectionStringBuilder cnxstr = new SqlConnectionStringBuilder();
            cnxstr.DataSource = instance;
            cnxstr.InitialCatalog = database;
            // A null or empty user selects Windows integrated security, and pwd is then ignored.
            // Any non-empty user switches to SQL login with the given password.
            cnxstr.IntegratedSecurity = (user == null || user.Length == 0);
            if (!cnxstr.IntegratedSecurity)
            {
                cnxstr.UserID = user;
                cnxstr.Password = pwd;
            }
            SqlConnection cnx = new SqlConnection();
            cnx.ConnectionString = cnxstr.ToString();
            return cnx;
        }
    }
}
