/******************************************************************************/
/*                                                                            */
/*                         XmlStreamer.cs                                     */
/*                                                                            */
/* Dump a MSSQL table to an XML file and vice-versa                           */
/*                                                                            */
/******************************************************************************/
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections;

namespace BriveTor.ASM.DataLayer.Common
{
  /// <summary>
  /// Moves a table's rows between SQL Server and an XML file that holds the data together with its
  /// schema; TableToXml writes the file and XmlToTable inserts its rows back inside one
  /// transaction.
  /// </summary>
  public class XmlStreamer
  {
    public static void XmlToTable( string instance , string database, string user, string pwd , string table , string file )
    {
      SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder() ;
      scsb.DataSource = instance ;
      scsb.InitialCatalog = database ;
      // A null or empty user selects integrated security, and the password is then ignored.
      scsb.IntegratedSecurity = ( user==null || user.Length==0 ) ;
      if ( !scsb.IntegratedSecurity )
      {
        scsb.UserID = user ;
        scsb.Password = pwd ;
      }

      SqlConnection cnx = new SqlConnection() ;
      cnx.ConnectionString = scsb.ToString() ;
      cnx.Open() ;
      // The overload below does nothing unless the connection is open, so Open must come first.
      XmlToTable( cnx , table , file ) ;
      cnx.Close() ;
    }

    public static void XmlToTable( SqlConnection cnx , string table , string file )
    {
      XmlToTable( cnx, table, file, false );
    }

    public static void XmlToTable(SqlConnection cnx, string table, string file, bool useXmlIdentityColumn)
    {
      // Returns without an exception when the connection is not open.
      if ( cnx.State != ConnectionState.Open ) return ;
      // All inserts for the file run in this transaction, so a failure on any row leaves the table
      // unchanged.
      SqlTransaction trn = cnx.BeginTransaction() ;
      try
      {
        DataSet dst = new DataSet() ;
        SqlCommand cmd = cnx.CreateCommand() ;
        cmd.CommandText = "SELECT * FROM [dbo].[" + EscapeIdentifier(table) + "]" ;
        cmd.CommandType = CommandType.Text ;
        cmd.Transaction = trn ;

        SqlDataAdapter dad = new SqlDataAdapter();
        dad.SelectCommand = cmd;

        // Derives the INSERT command from the SELECT on the table; only the non-identity branch
        // uses it.
        SqlCommandBuilder cb = new SqlCommandBuilder(dad);

        // With identity insert on, the identity values in the file are written explicitly, so the
        // rows keep their ids; this branch builds literal INSERT statements from the file instead
        // of going through the adapter.
        if (useXmlIdentityColumn)
        {
          // set identity_insert on
          cmd.CommandText = "set identity_insert [" + EscapeIdentifier(table) + "] on";
          // The timeout stays on the shared command, so each generated INSERT also gets 3600
          // seconds.
          cmd.CommandTimeout = 3600;
          cmd.ExecuteNonQuery();

          // read the xml data manually to insert it
          ArrayList sqlCommands = ConstructSQLStatementsFromXmlTable(file, table);
          IEnumerator enumerator = sqlCommands.GetEnumerator();
          
          while (enumerator.MoveNext())
          {
            cmd.CommandText = enumerator.Current.ToString();
            cmd.ExecuteNonQuery();
          }

          // set identity_insert off
          cmd.CommandText = "set identity_insert [" + EscapeIdentifier(table) + "] off";
          cmd.ExecuteNonQuery();
        }
        else
        {
          dad.InsertCommand = cb.GetInsertCommand();
          dad.InsertCommand.CommandTimeout = 3600;
          // ReadSchema applies the schema TableToXml wrote, so column types match; the loaded rows
          // are new, and Update inserts each one.
          dst.ReadXml(file, XmlReadMode.ReadSchema);
          dad.Update(dst.Tables[0]);
        }
        
        trn.Commit() ;
      }
      catch ( Exception )
      {
        // A failing Rollback is swallowed so that the original exception is the one rethrown.
        try { trn.Rollback() ; } catch { }
        throw ;
      }
    }

    public static void TableToXml( string instance , string database , string user , string pwd , string table , string file )
    {
      SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder() ;
      scsb.DataSource = instance ;
      scsb.InitialCatalog = database ;
      scsb.IntegratedSecurity = ( user==null || user.Length==0 ) ;
      if ( !scsb.IntegratedSecurity )
      {
        scsb.UserID = user ;
        scsb.Password = pwd ;
      }

      SqlConnection cnx = new SqlConnection() ;
      cnx.ConnectionString = scsb.ToString() ;
      try
      {
        cnx.Open() ;
        if ( cnx.State != ConnectionState.Open ) return ;
        DataSet dst = new DataSet() ;
        SqlCommand cmd = cnx.CreateCommand() ;
        cmd.CommandText = "SELECT * FROM [dbo].[" + EscapeIdentifier(table) + "]" ;
        cmd.CommandType = CommandType.Text ;

        SqlDataAdapter dad = new SqlDataAdapter();
        dad.SelectCommand = cmd;
        dad.Fill(dst);

        // WriteSchema puts the schema inline so that both load paths can recover the column types.
        dst.WriteXml( file , XmlWriteMode.WriteSchema ) ;
        cnx.Close() ;
      }
      catch ( Exception )
      {
        throw ;
      }
    }

    private static string EscapeIdentifier(string name)
    {
      // Doubles closing brackets so the name stays inside [ ]; for example a]b becomes a]]b.
      return name == null ? null : name.Replace("]", "]]");
    }

    /// <summary>
    /// Turns the XML text of a value that is neither string nor date into a T-SQL literal for its
    /// column type.
    /// </summary>
    private static string ToSqlLiteral(string value, Type type)
    {
      if (type == typeof(bool))
        return XmlConvert.ToBoolean(value) ? "1" : "0";
      if (type == typeof(Guid))
        return "'" + new Guid(value).ToString() + "'";
      // XML holds binary as base64; for example AQI= decodes to bytes 01 02 and becomes 0x0102.
      if (type == typeof(byte[]))
        return "0x" + BitConverter.ToString(Convert.FromBase64String(value)).Replace("-", "");
      object parsed = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
      // R keeps enough digits for the double or float to round-trip.
      if (parsed is double || parsed is float)
        return ((IFormattable)parsed).ToString("R", CultureInfo.InvariantCulture);
      // Invariant culture keeps a dot as the decimal separator whatever the current culture.
      return Convert.ToString(parsed, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads the file twice, as an XmlDocument for the row elements and as a DataSet for the column
    /// types, and builds one INSERT per row.
    /// </summary>
    private static ArrayList ConstructSQLStatementsFromXmlTable(string file, string tableName)
    {
      ArrayList sqlCommands = new ArrayList();
      StringBuilder insertStatement;
      XPathNavigator nav;

      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.Load(file);

      DataSet ds = new DataSet();
      ds.ReadXml(file, XmlReadMode.ReadSchema);
      DataTable dt = ds.Tables[0];

      nav = doc.CreateNavigator();
      // NewDataSet and Table are the default names that DataSet and SqlDataAdapter.Fill give,
      // matching what TableToXml writes.
      XPathExpression xpath = nav.Compile("NewDataSet/Table");
      XPathNodeIterator rows = nav.Select(xpath);

      while (rows.MoveNext())
      {
        XPathNodeIterator cols = rows.Current.SelectChildren(XPathNodeType.Element);
        // Columns come from each row's own child elements, so a column absent from a row is left
        // out of that row's statement.
        insertStatement = new StringBuilder("INSERT INTO [" + EscapeIdentifier(tableName) + "] (");
        
        while (cols.MoveNext())
        {
          string colName = cols.Current.Name.ToString();
          insertStatement.Append("[" + EscapeIdentifier(colName) + "],");
        }        
        // Drops the trailing comma after the last column.
        insertStatement.Remove(insertStatement.Length - 1, 1);
        insertStatement.Append(") VALUES (");

        cols = rows.Current.SelectChildren(XPathNodeType.Element);

        while (cols.MoveNext())
        {
          string value = cols.Current.Value.ToString();

          // is the data type a string or datetime?
          Type type = dt.Columns[cols.Current.Name.ToString()].DataType;
          bool isDateTime = (type == typeof(DateTime));
          bool containsString = ((type == typeof(string)) || (isDateTime));

          // surround with CONVERT( DATETIME, ..., 126 ) for datetimes
          if (isDateTime)
            insertStatement.Append("CONVERT( DATETIME, LEFT( ");

          // surround with single quotes for strings
          if (containsString)
          {
            // Strings get an N prefix for Unicode while dates get a plain quoted literal; embedded
            // single quotes are doubled.
            insertStatement.Append(isDateTime ? "'" : "N'");
            value = value.Replace("'", "''");
          }
          else
          {
            value = ToSqlLiteral(value, type);
          }

          insertStatement.Append(value);

          if (containsString)
            insertStatement.Append("'");

          if (isDateTime)
            insertStatement.Append(", 19 ), 126 )");
          
          insertStatement.Append(",");
        }
        insertStatement.Remove(insertStatement.Length - 1, 1);
        insertStatement.Append(")");

        // Stores the StringBuilder itself; the caller turns it into text with ToString.
        sqlCommands.Add (insertStatement);
      }
      return sqlCommands;
    }
  }
}
