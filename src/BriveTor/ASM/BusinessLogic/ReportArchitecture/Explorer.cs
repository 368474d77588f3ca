/*
 * Builds XML documents for browsing and searching stored installer tables, each paired with an
 * XSLT string read from embedded resources. Every public Xml method starts a fresh document with a
 * declaration and a browse root and adds a user/token element from GetTokenXML. The browse views
 * also add an application element from GetAppXML before adding their query results. All queries
 * run on the caller's Transaction, and each reader is closed before the next command on it is
 * issued. GetMSITablesXml lists tables with row counts for one application, GetTableDataXml dumps
 * one table's rows, and GetSearchForXml matches file names and attaches provider and requirement
 * details to each match.
 */
namespace BriveTor.ASM.BusinessLogic.ReportArchitecture
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Security;
    using System.Text;
    using System.Xml;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.BusinessLogic;

    public class Explorer
    {
        /// <summary>
        /// Builds &lt;user&gt;&lt;token&gt;…&lt;/token&gt;&lt;/user&gt;. The user element starts as
        /// a child of a throwaway root, but when the caller appends it elsewhere the DOM moves it
        /// out of that root, so the root never reaches the output.
        /// </summary>
        private static XmlElement GetTokenXML(XmlDocument doc, string token)
        {
            XmlElement xROO = doc.CreateElement("root");
            XmlElement xUSR = (XmlElement)xROO.AppendChild(doc.CreateElement("user"));
            XmlElement xTKN = doc.CreateElement("token");

            xTKN.InnerText = token;

            xUSR.AppendChild(xTKN);

            return xUSR;
        }

        /// <summary>
        /// Produces
        /// &lt;application&gt;&lt;id&gt;…&lt;/id&gt;&lt;name&gt;…&lt;/name&gt;&lt;/application&gt;,
        /// with the name taken from product_name of the asm_application row that has this id. The
        /// id is an int, so only its digits reach the SQL.
        /// </summary>
        private static XmlElement GetAppXML(XmlDocument doc, int application_id, Transaction tr)
        {
            XmlElement xappid = doc.CreateElement("application");
            XmlElement xid = doc.CreateElement("id");
            xid.InnerText = application_id.ToString();
            xappid.AppendChild(xid);

            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = "SELECT [product_name] FROM [dbo].[asm_application] WHERE application_id=" + application_id.ToString();

            string value = (string)cmd.ExecuteScalar();
            XmlElement xname = doc.CreateElement("name");
            xname.InnerText = value;
            xappid.AppendChild(xname);

            return xappid;
        }

        /// <summary>
        /// Replaces every control character, tab, CR and LF included, with '.', then lets
        /// SecurityElement.Escape turn &lt;, &gt;, &amp;, " and ' into entities; for example
        /// "a&lt;b\tc" becomes "a&amp;lt;b.c". A null argument throws at data.Length.
        /// </summary>
        private static string EscapeXML(string data)
        {
            StringBuilder text = new StringBuilder(data.Length);

            foreach (char ch in data)
            {
                if (char.IsControl(ch))
                {
                    text.Append('.');
                }
                else
                {
                    text.Append(ch);
                }
            }

            return SecurityElement.Escape(text.ToString());
        }
        /// <summary>
        /// Returns stylesheet text looked up by its manifest resource name; GetMSITablesXsl,
        /// GetSearchForXslt and GetTableDataXsl follow the same pattern.
        /// </summary>
        public static string GetSearchandBrowseXslt()
        {
            string xslt = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.SearchBrowse.app_search_main.xslt");
            return xslt;
        }


        /// <summary>
        /// The output root browse holds user, application and a tables element. Tables gets one
        /// table element per name from the MSITables resource query, carrying name, real_name and
        /// count attributes.
        /// </summary>
        public static XmlDocument GetMSITablesXml(Transaction tr, string token, int application_id)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.SearchBrowse.MSITables.sql");
            XmlDocument xResult = new XmlDocument();

            xResult.AppendChild(xResult.CreateXmlDeclaration("1.0", null, null));

            XmlElement xBrowseElement = xResult.CreateElement("browse");
            xResult.AppendChild(xBrowseElement);

            xBrowseElement.AppendChild(GetTokenXML(xResult, token));
            xBrowseElement.AppendChild(GetAppXML(xResult, application_id, tr));

            XmlNode xtables = xBrowseElement.AppendChild(xResult.CreateElement("tables"));

            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = sql;

            // All names are read into a list and the reader is closed before any count query runs,
            // so the transaction's connection is free for the next command.
            DbDataReader reader = cmd.ExecuteReader();

            List<string> alltables = new List<string>();
            while (reader.Read())
            {
                alltables.Add(reader.GetString(0));
            }
            reader.Close();

            DbCommand getrowscmd = tr.CreateCommand();

            foreach (string table in alltables)
            {
                // Any exception for one table, such as one that does not exist or has no
                // application_id column, is swallowed and the loop goes on to the next name.
                try
                {
                    // A ] in the name is doubled so it cannot end the bracket quoting.
                    getrowscmd.CommandText = @"SELECT COUNT(*) FROM [dbo].[" + table.Replace("]", "]]") + @"] WHERE application_id=" + application_id.ToString();
                    int count = (int)getrowscmd.ExecuteScalar();

                    // The table element is appended only after the count succeeds, so a table
                    // whose count throws leaves nothing in the output.
                    XmlNode xtabe = xtables.AppendChild(xResult.CreateElement("table"));

                    XmlAttribute xtabe_name = xResult.CreateAttribute("name");

                    // Removes every "msi_" occurrence, not just a prefix: "msi_file" gives "file".
                    // real_name keeps the untouched name for later queries.
                    xtabe_name.Value = table.Replace("msi_", "");

                    xtabe.Attributes.Append(xtabe_name);


                    XmlAttribute xtabe_real_name = xResult.CreateAttribute("real_name");

                    xtabe_real_name.Value = table;

                    xtabe.Attributes.Append(xtabe_real_name);


                    XmlAttribute xtabe_count = xResult.CreateAttribute("count");

                    xtabe_count.Value = count.ToString();

                    xtabe.Attributes.Append(xtabe_count);
                }
                catch { } // ignore
            }

            return xResult;
        }

        public static string GetMSITablesXsl()
        {


            string xslt = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.SearchBrowse.browse_msi.xslt");
            return xslt;
        }

        /// <summary>
        /// The output holds browse, an optional application element, then search. Search holds the
        /// user/token element and a table element with an optional name. That table element
        /// contains either one nomatch element or one match element per distinct file name.
        /// </summary>
        public static XmlDocument GetSearchForXml(Transaction tr, string token, string search_string, string binaries, string applicationName, string table)
        {
            List<string> lstFiles = new List<string>();
            // The SearchFiles resource is split on ';', and its first three statements feed
            // GetProviders, GetOSProviders and GetRequires in that order. The resource must
            // therefore hold at least three statements.
            string[] sqls = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.SearchBrowse.SearchFiles.sql").Split(';');

            // search_string is bound as a parameter and used as a LIKE pattern unchanged, so the
            // caller supplies any % or _ wildcards. A null search becomes the empty pattern, which
            // matches only empty names.
            string sql = "SELECT DISTINCT long_filename from [dbo].[msi_file] where long_filename like @search";
            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = sql;
            DbParameter searchParam = cmd.CreateParameter();
            searchParam.ParameterName = "@search";
            searchParam.Value = (object)search_string ?? string.Empty;
            cmd.Parameters.Add(searchParam);

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    lstFiles.Add(reader.GetString(0));
                }
                reader.Close();
            }

            XmlDocument xResult = new XmlDocument();

            xResult.AppendChild(xResult.CreateXmlDeclaration("1.0", null, null));

            XmlNode xBrowseElement = xResult.AppendChild(xResult.CreateElement("browse"));

            if (!string.IsNullOrEmpty(applicationName))
            {
                XmlElement xAppName = xResult.CreateElement("application");
                xAppName.InnerText = applicationName;
                xBrowseElement.AppendChild(xAppName);
            }

            XmlNode xSearchElement = xBrowseElement.AppendChild(xResult.CreateElement("search"));

            // Here the token sits inside search, not directly under browse as in the browse views.
            xSearchElement.AppendChild(GetTokenXML(xResult, token));

            XmlNode xTableElement = xSearchElement.AppendChild(xResult.CreateElement("table"));
            if (!string.IsNullOrEmpty(table))
            {
                XmlElement xTableName = xResult.CreateElement("name");
                xTableName.InnerText = table;
                xTableElement.AppendChild(xTableName);
            }

            if (lstFiles.Count == 0)
            {
                xTableElement.AppendChild(xResult.CreateElement("nomatch"));
                // The string indexer returns the first child element with that name, which is the
                // nomatch element just appended.
                xTableElement["nomatch"].AppendChild(xResult.CreateElement("search"));
                xTableElement["nomatch"]["search"].InnerText = " No match for " + search_string + " found ";
            }
            else
            {
                // Matches are numbered from 1 in the order the reader returned the names.
                int currentcount = 0;
                foreach (string file in lstFiles)
                {
                    currentcount++;
                    XmlNode xMatch = xTableElement.AppendChild(xResult.CreateElement("match"));
                    xMatch.AppendChild(xResult.CreateElement("count"));
                    xMatch["count"].InnerText = currentcount.ToString();
                    xMatch.AppendChild(xResult.CreateElement("file"));
                    xMatch["file"].InnerText = file;
                    // Three more queries run for each matched file, each opening and closing its
                    // own reader before the next.
                    xMatch.AppendChild(GetProviders(xResult, tr, file, sqls[0]));
                    xMatch.AppendChild(GetOSProviders(xResult, tr, file, sqls[1]));
                    xMatch.AppendChild(GetRequires(xResult, tr, file, sqls[2]));
                }
            }

            return xResult;

        }

        /// <summary>
        /// Runs sql with {MATCH} replaced by the file name, single quotes doubled (O'Neil.dll
        /// becomes O''Neil.dll); a null file removes the placeholder. Only the first row is written
        /// as count, product, man and version children. Later rows only advance count, and with no
        /// rows the require element stays empty.
        /// </summary>
        public static XmlElement GetRequires(XmlDocument doc, Transaction tr, string file, string sql)
        {
            int count = 0;
            XmlElement xRequire = doc.CreateElement("require");
            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = sql.Replace("{MATCH}", file == null ? file : file.Replace("'", "''"));

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (count == 0)
                    {
                        xRequire.AppendChild(doc.CreateElement("count"));
                        // This runs before count is incremented, so the count text is always 0.
                        xRequire["count"].InnerText = count.ToString();
                        xRequire.AppendChild(doc.CreateElement("product"));
                        xRequire["product"].InnerText = reader["product_name"].ToString();
                        xRequire.AppendChild(doc.CreateElement("man"));
                        xRequire["man"].InnerText = reader["manufacturer"].ToString();
                        xRequire.AppendChild(doc.CreateElement("version"));
                        xRequire["version"].InnerText = reader["version"].ToString();
                    }

                    count++;
                }
                reader.Close();
            }
            return xRequire;
        }

        /// <summary>
        /// Same pattern as GetRequires under an aprov element, using the first row's product_name,
        /// manufacturer and version.
        /// </summary>
        public static XmlElement GetProviders(XmlDocument doc, Transaction tr, string file, string sql)
        {
            int count = 0;
            XmlElement xProv = doc.CreateElement("aprov");
            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = sql.Replace("{MATCH}", file == null ? file : file.Replace("'", "''"));

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (count == 0)
                    {
                        xProv.AppendChild(doc.CreateElement("count"));
                        xProv["count"].InnerText = count.ToString();
                        xProv.AppendChild(doc.CreateElement("product"));
                        xProv["product"].InnerText = reader["product_name"].ToString();
                        xProv.AppendChild(doc.CreateElement("man"));
                        xProv["man"].InnerText = reader["manufacturer"].ToString();
                        xProv.AppendChild(doc.CreateElement("version"));
                        xProv["version"].InnerText = reader["version"].ToString();
                    }

                    count++;
                }
                reader.Close();
            }

            return xProv;
        }

        /// <summary>
        /// Same pattern under osprov, reading product_name, major_version, minor_version, path and
        /// version from the first row. The sql must select these columns, or the reader indexer
        /// throws.
        /// </summary>
        public static XmlElement GetOSProviders(XmlDocument doc, Transaction tr, string file, string sql)
        {
            int count = 0;
            XmlElement xProv = doc.CreateElement("osprov");
            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = sql.Replace("{MATCH}", file == null ? file : file.Replace("'", "''"));
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (count == 0)
                    {
                        xProv.AppendChild(doc.CreateElement("count"));
                        xProv["count"].InnerText = count.ToString();
                        xProv.AppendChild(doc.CreateElement("product"));
                        xProv["product"].InnerText = reader["product_name"].ToString();
                        xProv.AppendChild(doc.CreateElement("major"));
                        xProv["major"].InnerText = reader["major_version"].ToString();
                        xProv.AppendChild(doc.CreateElement("minor"));
                        xProv["minor"].InnerText = reader["minor_version"].ToString();
                        xProv.AppendChild(doc.CreateElement("path"));
                        xProv["path"].InnerText = reader["path"].ToString();
                        xProv.AppendChild(doc.CreateElement("version"));
                        xProv["version"].InnerText = reader["version"].ToString();
                    }

                    count++;
                }
                reader.Close();
            }
            return xProv;
        }

        public static string GetSearchForXslt()
        {


            string xslt = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.SearchBrowse.search_files.xslt");
            return xslt;
        }

        /// <summary>
        /// The output holds browse, with user (token from tr.Token), application and a table
        /// element. The table element has the display name, one column element per shown column,
        /// and one row element per record, each with coldata children in column order.
        /// </summary>
        public static XmlDocument GetTableDataXml(Transaction tr, int application_id, string table)
        {
            XmlDocument xResult = new XmlDocument();

            xResult.AppendChild(xResult.CreateXmlDeclaration("1.0", null, null));

            XmlNode xBrowseElement = xResult.AppendChild(xResult.CreateElement("browse"));

            xBrowseElement.AppendChild(GetTokenXML(xResult, tr.Token));
            xBrowseElement.AppendChild(GetAppXML(xResult, application_id, tr));

            XmlNode xtable = xBrowseElement.AppendChild(xResult.CreateElement("table"));
            XmlElement xtableName = xResult.CreateElement("name");
            xtableName.InnerText = table.StartsWith("msi_") ? table.Substring(4) : table;
            xtable.AppendChild(xtableName);

            // add in the column nodes
            string creatColList = "";
            int colCount = 0;
            string colSql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.SearchBrowse.MSITableDataCol.sql");
            DbCommand coldatacmd = tr.CreateCommand();
            coldatacmd.CommandText = colSql.Replace("{TABLE}", table.Replace("'", "''"));
            using (DbDataReader reader = coldatacmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string coln = reader.GetString(0);
                    // Columns named data or component_hash, and any ending in _id, are left out of
                    // both the XML and the SELECT.
                    if (coln == "data" || coln == "component_hash"
                        || coln.EndsWith("_id"))
                        continue;

                    colCount++;

                    // Each column is wrapped so nulls become '' and every value reads as
                    // NVARCHAR(4000), which lets reader.GetString succeed on every field. For
                    // columns name and version the list becomes " CAST( COALESCE([name], '') AS
                    // NVARCHAR(4000) ), CAST( COALESCE([version], '') AS NVARCHAR(4000) )" once
                    // the trailing comma is cut.
                    creatColList += " CAST( COALESCE([" + coln.Replace("]", "]]") + "], '') AS NVARCHAR(4000) ),";
                    XmlNode xcol = xtable.AppendChild(xResult.CreateElement("column"));
                    xcol.InnerText = coln;
                }
                if (creatColList.EndsWith(","))
                    creatColList = creatColList.Substring(0, creatColList.Length - 1);
                reader.Close();
            }

            // If no columns were found, the query is retried with an "msi_" prefix unless the name
            // starts with "_msi", so passing "file" reads msi_file. The retry appends to the same
            // table element.
            if (string.IsNullOrEmpty(creatColList) && !table.StartsWith("_msi"))
            {
                table = "msi_" + table;
                coldatacmd = tr.CreateCommand();
                coldatacmd.CommandText = colSql.Replace("{TABLE}", table.Replace("'", "''"));
                using (DbDataReader reader = coldatacmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string coln = reader.GetString(0);
                        if (coln == "data" || coln == "component_hash"
                            || coln.EndsWith("_id"))
                            continue;

                        colCount++;

                        creatColList += " CAST( COALESCE([" + coln.Replace("]", "]]") + "], '') AS NVARCHAR(4000) ),";
                        XmlNode xcol = xtable.AppendChild(xResult.CreateElement("column"));
                        xcol.InnerText = coln;
                    }
                    if (creatColList.EndsWith(","))
                        creatColList = creatColList.Substring(0, creatColList.Length - 1);
                    reader.Close();
                }
            }

            // If neither attempt yielded a column, the document is returned holding only the table
            // name.
            if (string.IsNullOrEmpty(creatColList))
                return xResult;

            // For this to work we need to use dynamic sql
            DbCommand cmd = tr.CreateCommand();
            cmd.CommandText = "SELECT " + creatColList + " FROM [dbo].[" + table.Replace("]", "]]") + "] WHERE application_id = " + application_id;

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    XmlNode xrow = xtable.AppendChild(xResult.CreateElement("row"));
                    // VisibleFieldCount equals the number of cast expressions, so coldata elements
                    // line up one to one with the column elements above.
                    for (int i = 0; i < reader.VisibleFieldCount; i++)
                    {
                        XmlNode xCol = xrow.AppendChild(xResult.CreateElement("coldata"));
                        // Because InnerText escapes again on output, EscapeXML's entities are
                        // stored as literal text in the node value.
                        string val = EscapeXML(reader.GetString(i));
                        xCol.InnerText = val;
                    }
                }
                reader.Close();
            }
            return xResult;
        }


        public static string GetTableDataXsl()
        {


            string xslt = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.SearchBrowse.browse_msi_data.xslt");
            return xslt;
        }

    }
}
