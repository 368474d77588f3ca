/*
 * Expands a small macro language embedded in SQL Server scripts into plain T-SQL. PreProcess walks
 * the input one position at a time and asks ConsumeToken whether a keyword starts there. On a hit
 * it reads the macro's arguments with GetBrackets and appends the generated SQL; otherwise it
 * copies one character unchanged. The version-condition and transaction macros feed their braced
 * body back into PreProcess, so macros nest there, while the other macros insert their bracket
 * text verbatim. Both helpers share EatWhiteSpace to skip blanks around keywords and brackets, and
 * all scan state lives in locals passed by ref apart from the static _ignore_errors flag, which
 * every call resets.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.SystemCheck
{
	/// <summary>
	/// Expands the macros of a database script into plain SQL.
	/// </summary>
	
	class DatabaseScript
	{
		public DatabaseScript()
		{
		}

		// Keyword definitions
		static string IF_DB_VERSION_LOWER				= "IF_DB_VERSION_LOWER";
		static string IF_DB_VERSION_BETWEEN				= "IF_DB_VERSION_BETWEEN";
		static string CREATE_TABLE						= "CREATE_TABLE";
		static string CREATE_TRIGGER					= "CREATE_TRIGGER";
		static string CREATE_PROCEDURE					= "CREATE_PROCEDURE";
		static string CREATE_FUNCTION					= "CREATE_FUNCTION";
        static string CREATE_VIEW = "CREATE_VIEW";
        static string DROP_VIEW = "DROP_VIEW";
		static string DROP_TABLE						= "DROP_TABLE";
		static string ADD_CONSTRAINT					= "ADD_CONSTRAINT";
		static string DROP_CONSTRAINT					= "DROP_CONSTRAINT";
		static string CREATE_UNIQUE_INDEX				= "CREATE_UNIQUE_INDEX";
		static string CREATE_CLUSTERED_INDEX			= "CREATE_CLUSTERED_INDEX";
		static string CREATE_UNIQUE_CLUSTERED_INDEX		= "CREATE_UNIQUE_CLUSTERED_INDEX";
		static string CREATE_INDEX						= "CREATE_INDEX";
		static string CREATE_COLUMN_INDEX				= "CREATE_COLUMN_INDEX";
		static string CREATE_UNIQUE_COLUMN_INDEX		= "CREATE_UNIQUE_COLUMN_INDEX";
		static string CREATE_COLUMN_INDEX_WITH_INCLUDE	= "CREATE_COLUMN_INDEX_WITH_INCLUDE";
		static string ADD_COLUMN						= "ADD_COLUMN";
		static string DROP_COLUMN						= "DROP_COLUMN";
		static string DROP_INDEX						= "DROP_INDEX";
		static string ALTER_COLUMN						= "ALTER_COLUMN";
        static string RENAME_COLUMN                     = "RENAME_COLUMN";
		/// <summary>
		/// The text matched in the input is IF_COLUMN_MISSING, not the field name.
		/// </summary>
		static string COLUMN_MISSING					= "IF_COLUMN_MISSING";
		static string DECLARE_ERROR_HANDLING			= "DECLARE_ERROR_HANDLING";
		static string EXIT_IF_ERROR						= "EXIT_IF_ERROR";
		static string RETURN_ERROR						= "RETURN_ERROR";
		static string TRY_SCRIPT_TRAN					= "TRY_SCRIPT_TRAN";
		static string TRY_PROC_TRAN						= "TRY_PROC_TRAN";
		static string TRY_EXEC							= "TRY_EXEC";

		// Syntax settings
		static string CURLY = "{}";
		/// <summary>
		/// Each pair holds the opening character at index 0 and the closing one at index 1, the
		/// layout GetBrackets reads.
		/// </summary>
		static string ROUND = "()";

		// Regular expressions.
		static Regex mSchemaTableRegex = new Regex("\\[(\\w+)\\]\\.\\[(\\w+)\\]");
		/// <summary>
		/// Splits "[schema].[table], [column]" into group 1, the bracketed two-part table name, and
		/// group 2, the bare column name; e.g. "[dbo].[Orders] , [Qty]" gives "[dbo].[Orders]" and
		/// "Qty".
		/// </summary>
		static Regex mTableColumnRegex = new Regex("(\\[\\w+\\]\\.\\[\\w+\\])\\s*,\\s*\\[(\\w+)\\]");
		/// <summary>
		/// Captures the first bracketed word, so a column list such as "[CustomerId] DESC" yields
		/// "CustomerId" for index naming.
		/// </summary>
		static Regex mColumnRegex = new Regex("\\s*\\[(\\w+)\\]\\s*");
		/// <summary>
		/// Group 3 is the index name of a three-part bracketed name, used only for the existence
		/// test before DROP INDEX.
		/// </summary>
		static Regex mSchemaTableIndexRegex = new Regex("\\[(\\w+)\\]\\.\\[(\\w+)\\].\\[(\\w+)\\]");

		// Extension properties
        public static bool _ignore_errors = false;

        /// <summary>
        /// Reflects the flag that PreProcess sets to false at the start of every call, nested calls
        /// for macro bodies included.
        /// </summary>
        public static bool IgnoreErrors
        {
            get
            {
                return _ignore_errors;
            }
        }


		/// <summary>
		/// Returns the expanded text of aIn. Each loop pass either expands one macro and continues,
		/// or copies a single character, so the scan always advances. Keywords are tried in a fixed
		/// order at every position, including positions in the middle of ordinary SQL text. A null
		/// aIn throws on its Length.
		/// </summary>
		public static string PreProcess(string aIn)
		{
			_ignore_errors = false;
			StringBuilder lOut = new StringBuilder();
			int lCurPos = 0;
			int lEndPos = aIn.Length;

			while (lCurPos < lEndPos)
			{
				// Form: IF_DB_VERSION_LOWER ( version ) { body }. The body is expanded recursively
				// before being wrapped in BEGIN/END.
				if (ConsumeToken(IF_DB_VERSION_LOWER,aIn,ref lCurPos,lEndPos))
				{
					string lVersion = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos);
					string lExp = GetBrackets(CURLY,aIn,ref lCurPos,lEndPos);

					lOut.AppendLine();
					lOut.AppendFormat("IF ( [dbo].[db_compare_version]( {0} ) < 0 )",lVersion.Trim());
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendLine(PreProcess(lExp));
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(IF_DB_VERSION_BETWEEN,aIn,ref lCurPos,lEndPos))
				{
					string lVersion = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos);
					string lExp = GetBrackets(CURLY,aIn,ref lCurPos,lEndPos);

					lOut.AppendLine();
					// The round brackets hold two versions separated by ';', e.g. "(v1; v2)"
					// yields compare(v1) > 0 AND compare(v2) < 0. Without a ';' the split has no
					// index 1 and this line throws IndexOutOfRangeException.
					lOut.AppendFormat("IF ( [dbo].[db_compare_version]( {0} ) > 0 AND [dbo].[db_compare_version]( {1} ) < 0)",lVersion.Split(';')[0].Trim(), lVersion.Split(';')[1].Trim());
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendLine(PreProcess(lExp));
					lOut.AppendLine("END");

					continue;
				}
				// Form: CREATE_TABLE ( name ) { columns }. The column definitions are appended raw
				// rather than passed through PreProcess, so macros inside them are not expanded.
				if (ConsumeToken(CREATE_TABLE,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColumnDef =	GetBrackets(CURLY,aIn,ref lCurPos,lEndPos);

					// create table only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') and OBJECTPROPERTY(id, N'IsUserTable') = 1 )",lTable);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("CREATE TABLE {0}",lTable);
					lOut.AppendLine();
					lOut.AppendLine("(");
					lOut.Append(lColumnDef);
					lOut.AppendLine(")");
					lOut.AppendLine("END");

					continue;
				}
				// OBJECT_ID is called without a type argument here, so the test does not check
				// that the object is a table.
				if (ConsumeToken(DROP_TABLE,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// if table exists - drop it
					lOut.AppendLine();
					lOut.AppendFormat("IF ( OBJECT_ID(N'{0}') IS NOT NULL )",lTable);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("DROP TABLE {0}",lTable);
					lOut.AppendLine();
					lOut.AppendLine("END");
					lOut.AppendLine();

					continue;
				}
				// Only the header is generated; the parameters and body that follow the macro in
				// the source are copied unchanged by the character fallback at the end of the
				// loop. GO ends the batch first because CREATE PROCEDURE must begin its own batch
				// in SQL Server.
				if (ConsumeToken(CREATE_PROCEDURE,aIn,ref lCurPos,lEndPos))
				{
					string lProc = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// if proc exists, drop it first.
					lOut.AppendLine();
					lOut.AppendFormat("IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') and OBJECTPROPERTY(id, N'IsProcedure') = 1 )",lProc);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("DROP PROCEDURE {0}",lProc);
					lOut.AppendLine();
					lOut.AppendLine("END");
					lOut.AppendLine("GO");
					lOut.AppendFormat("CREATE PROCEDURE {0}",lProc);
					lOut.AppendLine();
					continue;
				}
				// Form: CREATE_TRIGGER ( trigger ) { table }. The braces hold the target table,
				// not a body; the trigger body follows in the source and is copied unchanged.
				if (ConsumeToken(CREATE_TRIGGER,aIn,ref lCurPos,lEndPos))
				{
					string lTrig = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lTable = GetBrackets(CURLY,aIn,ref lCurPos,lEndPos).Trim();

					// if trigger exists, drop it first.
					lOut.AppendLine();
					lOut.AppendFormat("IF  EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'{0}'))",lTrig);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("DROP TRIGGER {0}",lTrig);
					lOut.AppendLine();
					lOut.AppendLine("END");
					lOut.AppendLine("GO");
					lOut.AppendFormat("CREATE TRIGGER {0} ON {1}",lTrig,lTable);
					lOut.AppendLine();
					continue;
				}
				if (ConsumeToken(CREATE_FUNCTION,aIn,ref lCurPos,lEndPos))
				{
					string lFunc = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					// Matches an optional "[schema]." prefix and a name with optional brackets;
					// group 3 is the bare name, e.g. "[dbo].[fn_Total]" gives "fn_Total". Being
					// unanchored, it succeeds whenever the text contains a word character.
					Regex lFuncRegex = new Regex("(\\[\\w+\\]\\.)?(\\[)?(\\w+)(\\])?");
					Match lFuncMatch = lFuncRegex.Match(lFunc);

					// if function exists, drop it first.
					if (lFuncMatch.Success)
					{
						lOut.AppendLine();
						// The existence test uses the bare name from group 3, while DROP and
						// CREATE use the full text as written.
						lOut.AppendFormat(
							"IF (EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') and OBJECTPROPERTY(id, N'IsScalarFunction') = 1 )",
							lFuncMatch.Groups[3].ToString());
						lOut.AppendLine();
						lOut.AppendFormat("OR (EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') and OBJECTPROPERTY(id, N'IsTableFunction') = 1 )))",lFuncMatch.Groups[3].ToString());
						lOut.AppendLine();
						lOut.AppendLine("BEGIN");
						lOut.AppendFormat("DROP FUNCTION {0}",lFunc);
						lOut.AppendLine();
						lOut.AppendLine("END");
						lOut.AppendLine("GO");
						lOut.AppendFormat("CREATE FUNCTION {0}",lFunc);
						lOut.AppendLine();
					}
					else
					{
						// A failed match writes this marker line into the output instead of
						// throwing; it is not valid SQL, so the problem surfaces when the script
						// runs.
						lOut.AppendLine("CREATE_FUNCTION macro badly formed !");
					}
					continue;
				}
                if (ConsumeToken(CREATE_VIEW, aIn, ref lCurPos, lEndPos))
                {
                    string lView = GetBrackets(ROUND, aIn, ref lCurPos, lEndPos).Trim();
                    Regex lViewRegex = new Regex("(\\[\\w+\\]\\.)?(\\[)?(\\w+)(\\])?");
                    Match lViewMatch = lViewRegex.Match(lView);

                    // if view exists, drop it first.
                    if (lViewMatch.Success)
                    {
                        lOut.AppendLine();
                        lOut.AppendFormat(
                            "IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') and OBJECTPROPERTY(id, N'IsView') = 1 )",
                            lViewMatch.Groups[3].ToString());
                        lOut.AppendLine();
                        lOut.AppendLine("BEGIN");
                        lOut.AppendFormat("DROP VIEW {0}", lView);
                        lOut.AppendLine();
                        lOut.AppendLine("END");
                        lOut.AppendLine("GO");
                        lOut.AppendFormat("CREATE VIEW {0}", lView);
                        lOut.AppendLine();
                    }
                    else
                    {
                        lOut.AppendLine("CREATE_VIEW macro badly formed !");
                    }
                    continue;
                }
                // Unlike CREATE_VIEW there is no BEGIN/END and no GO: the IF governs only the
                // single DROP VIEW statement.
                if (ConsumeToken(DROP_VIEW, aIn, ref lCurPos, lEndPos))
                {
                    string lView = GetBrackets(ROUND, aIn, ref lCurPos, lEndPos).Trim();
                    Regex lViewRegex = new Regex("(\\[\\w+\\]\\.)?(\\[)?(\\w+)(\\])?");
                    Match lViewMatch = lViewRegex.Match(lView);

                    // if view exists, drop it.
                    if (lViewMatch.Success)
                    {
                        lOut.AppendLine();
                        lOut.AppendFormat(
                            "IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') and OBJECTPROPERTY(id, N'IsView') = 1 )",
                            lViewMatch.Groups[3].ToString());
                        lOut.AppendLine();
                        lOut.AppendFormat("DROP VIEW {0}", lView);
                        lOut.AppendLine();
                    }
                    else
                    {
                        lOut.AppendLine("DROP_VIEW macro badly formed !");
                    }
                    continue;
                }
				if (ConsumeToken(ADD_CONSTRAINT,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lConstr =	GetBrackets(CURLY,aIn,ref lCurPos,lEndPos).Trim();
					int lFirstSpace = lConstr.IndexOf(' ');
					// The constraint name is the first word with its first and last characters
					// removed, expecting "[Name] definition"; e.g. "[FK_A] CHECK ..." has its
					// first space at 6, so Substring(1, 4) gives "FK_A". Text without a space
					// makes IndexOf return -1 and Substring throw.
					string lName = lConstr.Substring(1,lFirstSpace-2);

					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'{0}') )",lName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    ALTER TABLE {0} WITH CHECK ADD CONSTRAINT {1}",lTable,lConstr);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(DROP_CONSTRAINT,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lConstr =	GetBrackets(CURLY,aIn,ref lCurPos,lEndPos).Trim();

					// if constraint exists - drop it
					lOut.AppendLine();
					// OBJECT_ID receives the braced text exactly as written, so it must be a name
					// OBJECT_ID can resolve.
					lOut.AppendFormat("IF ( OBJECT_ID( N'{0}' ) IS NOT NULL )",lConstr);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    ALTER TABLE {0} DROP CONSTRAINT {1}",lTable,lConstr);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(CREATE_UNIQUE_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColList =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					// The name comes from the table alone, e.g. "[dbo].[Orders]" gives
					// "Orders_ui"; table text not in "[schema].[table]" form leaves just "_ui".
					// Because the existence test looks only at the name, each table gets at most
					// one index per suffix from these macros.
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					lIndexName += "_ui";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE UNIQUE INDEX [{0}] ON {1} ( {2} )",lIndexName,lTable,lColList);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(CREATE_CLUSTERED_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColList =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					lIndexName += "_ci";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE CLUSTERED INDEX [{0}] ON {1} ( {2} )",lIndexName,lTable,lColList);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(CREATE_UNIQUE_CLUSTERED_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColList =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					// Tested after CREATE_UNIQUE_INDEX, which works because neither keyword begins
					// with the other.
					lIndexName += "_uc";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE UNIQUE CLUSTERED INDEX [{0}] ON {1} ( {2} )",lIndexName,lTable,lColList);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(DROP_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lIndex =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// parse index name
					Match lMatch = mSchemaTableIndexRegex.Match(lIndex);
					// For "[dbo].[Orders].[Orders_ix]" group 3 is "Orders_ix", while DROP INDEX
					// uses the whole three-part text. Unmatched text leaves an empty name in the
					// existence test.
					string lIndexName = lMatch.Success ? lMatch.Groups[3].Value : "";

					// if index exists - drop it
					lOut.AppendLine();
					lOut.AppendFormat("IF EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    DROP INDEX {0}",lIndex);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(CREATE_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lTable =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColList =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					lIndexName += "_ix";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE NONCLUSTERED INDEX [{0}] ON {1} ( {2} )",lIndexName,lTable,lColList);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				// Tested before CREATE_COLUMN_INDEX because that keyword is a prefix of this one;
				// in the other order the shorter keyword would match first and misparse the rest.
				if(ConsumeToken(CREATE_COLUMN_INDEX_WITH_INCLUDE,aIn,ref lCurPos,lEndPos))
				{
					string lTable = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColumn =GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lInclude = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
				

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					lMatch = mColumnRegex.Match(lColumn);
					string lColumnName = lMatch.Success ? lMatch.Groups[1].Value : "";
					// Takes three round-bracket groups: table, key columns and included columns.
					// "[dbo].[Orders]" with "[CustomerId]" yields "Orders_CustomerId_ix", the same
					// name CREATE_COLUMN_INDEX produces, so either macro sees the other's index as
					// already present.
					lIndexName += "_"+ lColumnName + "_ix";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE NONCLUSTERED INDEX [{0}] ON {1} ( {2} ) INCLUDE ( {3} )",
						lIndexName,
						lTable,
						lColumn,
						lInclude);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if(ConsumeToken(CREATE_COLUMN_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lTable = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColumn =GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
				

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					lMatch = mColumnRegex.Match(lColumn);
					string lColumnName = lMatch.Success ? lMatch.Groups[1].Value : "";
					lIndexName += "_"+ lColumnName + "_ix";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE NONCLUSTERED INDEX [{0}] ON {1} ( {2} )",
						lIndexName,
						lTable,
						lColumn);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if(ConsumeToken(CREATE_UNIQUE_COLUMN_INDEX,aIn,ref lCurPos,lEndPos))
				{
					string lTable = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColumn =GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// generate index name
					Match lMatch = mSchemaTableRegex.Match(lTable);
					string lIndexName = lMatch.Success ? lMatch.Groups[2].Value : "";
					lMatch = mColumnRegex.Match(lColumn);
					string lColumnName = lMatch.Success ? lMatch.Groups[1].Value : "";
					// Only the first bracketed column feeds the name, so indexes on "[A],[B]" and
					// "[A],[C]" of one table get the same name.
					lIndexName += "_"+ lColumnName + "_ux";

					// create index only if it does not exist yet
					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM [dbo].[sysindexes] WHERE name = N'{0}' )",lIndexName);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    CREATE UNIQUE NONCLUSTERED INDEX [{0}] ON {1} ( {2} )",
						lIndexName,
						lTable,
						lColumn);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(ADD_COLUMN,aIn,ref lCurPos,lEndPos))
				{
					string lTableWithColumn =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColumnDef =	GetBrackets(CURLY,aIn,ref lCurPos,lEndPos).Trim();

					// split columns to table and column name
					Match lMatch = mTableColumnRegex.Match(lTableWithColumn);
					string lTable = lMatch.Success ? lMatch.Groups[1].Value : "";
					string lColumn = lMatch.Success ? lMatch.Groups[2].Value : "";

					lOut.AppendLine();
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM syscolumns sc WHERE name = N'{0}' AND id = OBJECT_ID( '{1}' ) )",lColumn,lTable);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    ALTER TABLE {0} ADD [{1}] {2}",lTable,lColumn,lColumnDef);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(ALTER_COLUMN,aIn,ref lCurPos,lEndPos))
				{
					string lTableWithColumn =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lColumnDef =	GetBrackets(CURLY,aIn,ref lCurPos,lEndPos).Trim();

					// split columns to table and column name
					Match lMatch = mTableColumnRegex.Match(lTableWithColumn);
					string lTable = lMatch.Success ? lMatch.Groups[1].Value : "";
					string lColumn = lMatch.Success ? lMatch.Groups[2].Value : "";

					lOut.AppendLine();
					// Runs only when the column exists, the reverse of ADD_COLUMN's guard.
					lOut.AppendFormat("IF EXISTS( SELECT * FROM syscolumns sc WHERE name = N'{0}' AND id = OBJECT_ID( '{1}' ) )",lColumn,lTable);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("    ALTER TABLE {0} ALTER COLUMN [{1}] {2}",lTable,lColumn,lColumnDef);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(DROP_COLUMN,aIn,ref lCurPos,lEndPos))
				{
					string lTableWithColumn =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();

					// split columns to table and column name
					Match lMatch = mTableColumnRegex.Match(lTableWithColumn);
					string lTable = lMatch.Success ? lMatch.Groups[1].Value : "";
					string lColumn = lMatch.Success ? lMatch.Groups[2].Value : "";

					lOut.AppendLine();
					lOut.AppendFormat("IF EXISTS( SELECT * FROM syscolumns sc WHERE name = N'{0}' AND id = OBJECT_ID( '{1}' ) )",lColumn,lTable);
					lOut.AppendLine();
					lOut.AppendLine("BEGIN");
                    // SQL Server refuses to drop a column bound to a default constraint, so the
                    // generated SQL first looks up that constraint's name and drops it through
                    // dynamic SQL, since the name is only known at run time. The GUID in "N"
                    // format (32 hex digits, no dashes) makes the @dc and @sql variable names
                    // unique, so several DROP_COLUMN expansions in one batch never declare the
                    // same variable twice.
                    lOut.AppendFormat(
@"
DECLARE @dc{1} NVARCHAR(128)

SET @dc{1} = NULL

SELECT      @dc{1} = dc.name
FROM        sys.default_constraints AS dc
INNER JOIN  sys.columns AS c    ON dc.object_id = c.default_object_id
WHERE       c.[object_id]   = OBJECT_ID( '{0}' )
AND         c.[name]        = '{2}'

IF ( @dc{1} IS NOT NULL )
BEGIN
	DECLARE @sql{1} NVARCHAR(1024)
	SET @sql{1} = 'ALTER TABLE {0} DROP CONSTRAINT [' + @dc{1} + ']'
	EXEC (@sql{1})
END

"
                        , lTable
                        , Guid.NewGuid().ToString("N")
                        , lColumn
                        );
                    lOut.AppendFormat("    ALTER TABLE {0} DROP COLUMN [{1}]",lTable,lColumn);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
                // Reset on each pass and assigned only when TRY_SCRIPT_TRAN fails to match,
                // because || short-circuits; it ends up true just for TRY_PROC_TRAN.
                bool lProcTran = false;
				if (ConsumeToken(TRY_SCRIPT_TRAN,aIn,ref lCurPos,lEndPos) ||
					(lProcTran = ConsumeToken(TRY_PROC_TRAN, aIn, ref lCurPos, lEndPos)))
				{
					string lScript = GetBrackets(CURLY,aIn,ref lCurPos,lEndPos);

                    lOut.AppendLine();
					lOut.AppendLine("DECLARE @lTranError INTEGER");
					lOut.AppendLine("SET @lTranError = 0");
					lOut.AppendLine("BEGIN TRAN");
					// The body is expanded recursively so TRY_EXEC inside it can use @lTranError
					// declared above; the commit happens only if that value is still 0 afterwards.
					lOut.AppendLine(PreProcess(lScript));
					lOut.AppendLine("IF ( @lTranError = 0 ) BEGIN COMMIT TRAN END ELSE BEGIN ROLLBACK TRAN END");
                    // The procedure form also returns the error code to its caller.
                    if (lProcTran) lOut.AppendLine("RETURN @lTranError");

					continue;
				}
				if (ConsumeToken(TRY_EXEC,aIn,ref lCurPos,lEndPos))
				{
					// The bracket text is neither trimmed nor expanded. It relies on @lTranError
					// being declared earlier in the same batch, as an enclosing transaction macro
					// does; after the first nonzero return code, later TRY_EXEC calls are skipped.
					string lExec = GetBrackets(ROUND,aIn,ref lCurPos,lEndPos);

					lOut.AppendLine();
					lOut.AppendLine("IF ( @lTranError = 0 )");
					lOut.AppendLine("BEGIN");
					lOut.AppendFormat("EXEC @lTranError = {0}",lExec);
					lOut.AppendLine();
					lOut.AppendLine("END");

					continue;
				}
				if (ConsumeToken(DECLARE_ERROR_HANDLING,aIn,ref lCurPos,lEndPos))
				{
					lOut.AppendLine();
					// Declares the variables that EXIT_IF_ERROR and RETURN_ERROR use, so it must
					// appear earlier in the same batch.
					lOut.AppendLine("DECLARE @lRowCount INT, @lError INTEGER");
					lOut.AppendLine("SET @lRowCount = 0 SET @lError = 0");

					continue;
				}
				if (ConsumeToken(EXIT_IF_ERROR,aIn,ref lCurPos,lEndPos))
				{
					lOut.AppendLine();
					// @@ROWCOUNT and @@ERROR are read in one SELECT because any further statement
					// would reset them; this must follow directly after the statement being
					// checked.
					lOut.AppendLine("SELECT @lRowCount = @@ROWCOUNT, @lError = @@ERROR");
					lOut.AppendLine("IF ( @lError != 0 ) RETURN @lError");
					continue;
				}
				if (ConsumeToken(RETURN_ERROR,aIn,ref lCurPos,lEndPos))
				{
					lOut.AppendLine();
					lOut.AppendLine("RETURN @lError");
					continue;
				}
				// The braced body runs only when the column is absent and, unlike the version and
				// transaction macros, is not expanded recursively.
				if (ConsumeToken(COLUMN_MISSING,aIn,ref lCurPos,lEndPos))
				{
					string lTableWithColumn =	GetBrackets(ROUND,aIn,ref lCurPos,lEndPos).Trim();
					string lExp =	GetBrackets(CURLY,aIn,ref lCurPos,lEndPos).Trim();

					// split columns to table and column name
					Match lMatch = mTableColumnRegex.Match(lTableWithColumn);
					string lTable = lMatch.Success ? lMatch.Groups[1].Value : "";
					string lColumn = lMatch.Success ? lMatch.Groups[2].Value : "";

					lOut.AppendLine();
					// No line break follows the condition, so BEGIN ends up on the same line as
					// the IF.
					lOut.AppendFormat("IF NOT EXISTS( SELECT * FROM syscolumns WHERE id = OBJECT_ID( '{0}' ) AND name = '{1}' )",lTable,lColumn);
					lOut.AppendLine("BEGIN");
					lOut.AppendLine(lExp);
					lOut.AppendLine("END");

					continue;
				}

                if (ConsumeToken(RENAME_COLUMN, aIn, ref lCurPos, lEndPos))
                {
                    // Parameters are split on commas and each is trimmed, so names cannot contain
                    // commas; any count other than three throws.
                    string lParams = GetBrackets(ROUND, aIn, ref lCurPos, lEndPos).Trim();
                    string[] lParamValues = lParams.Split(',');

                    if (lParamValues.Length != 3)
                    {
                        throw (new Exception("Invalid number of parameters specified for RENAME_COLUMN. Syntax is: RENAME_COLUMN (<table_name>, <old_column>, <new_column>)"));
                    }
                    string lTable = lParamValues[0].Trim();
                    string lOldColumn = lParamValues[1].Trim();
                    string lNewColumn= lParamValues[2].Trim();

                    lOut.AppendLine();
                    // The check compares the first parameter with sys.tables names, which carry no
                    // schema, while sp_rename receives it as "table.column"; e.g. "(Orders, Cust,
                    // CustomerId)" renames Orders.Cust to CustomerId.
                    lOut.AppendFormat("IF EXISTS (select * from [sys].syscolumns c inner join [sys].tables t on c.id = t.object_id WHERE t.name = '{0}' and c.name = '{1}')",lTable,lOldColumn);
                    lOut.AppendLine("");
                    lOut.AppendLine("BEGIN");
                    lOut.AppendLine("EXEC sp_rename");
                    lOut.AppendFormat("@objname = '{0}.{1}',", lTable, lOldColumn);lOut.AppendLine("");
                    lOut.AppendFormat("@newname = '{0}',",lNewColumn);lOut.AppendLine("");
                    lOut.AppendLine("@objtype = 'COLUMN'");
                    lOut.AppendLine("END");
                    continue;
                }

                // No macro starts here, so one character is copied and the scan moves on; this is
                // how ordinary SQL and the procedure, trigger, function and view bodies pass
                // through. A failed ConsumeToken restores any whitespace it skipped, so that
                // whitespace is copied here too.
                if (lCurPos < lEndPos)
				    lOut.Append(aIn[lCurPos++]);
			}

			// swap strings
			aIn = lOut.ToString();
			return aIn;
		}

		/// <summary>
		/// Consume expected text token if match, other wise leave position undisturbed.
		/// </summary>
		/// <param name="aToken"></param>
		/// <param name="aIn"></param>
		/// <param name="aCurPos"></param>
		/// <param name="lEndPos"></param>
		/// <returns></returns>
		private static bool ConsumeToken(string aToken, string aIn, ref int aCurPos, int lEndPos)
		{
			// Saved so a failed match can restore the position, including any whitespace skipped
			// below.
			int lStartPos = aCurPos;
			bool lOK = false;

			EatWhiteSpace(aIn,ref aCurPos);
			// The bounds check keeps Substring from throwing near the end of input. The comparison
			// ignores case, so "create_table" matches, and only the prefix is checked, so a
			// keyword followed directly by more identifier characters still matches.
			if (aCurPos + aToken.Length  <= lEndPos)
			{
				lOK = string.Compare(aIn.Substring(aCurPos, aToken.Length), aToken, true) == 0;
			}

			if (lOK)
			{
				aCurPos += lOK ? aToken.Length : 0;
				// Trailing whitespace is consumed on success so GetBrackets starts at the
				// argument; whitespace before a matched keyword is dropped from the output.
				EatWhiteSpace(aIn,ref aCurPos);
			}
			else aCurPos = lStartPos;

			return lOK;
		}

		/// <summary>
		/// Returns the text between an opening bracket at the current position (after whitespace)
		/// and its matching close, excluding both, and leaves aCurPos after the close and any
		/// whitespace. Only the given bracket kind is counted, so "(a(b)c)" yields "a(b)c". If the
		/// next character is not the opening bracket, iStart and iEnd stay 0 and the result is
		/// empty. Whitespace running to the end of input makes the index throw.
		/// </summary>
		private static string GetBrackets(string aBrackets, string aIn, ref int aCurPos, int lEndPos)
		{
			EatWhiteSpace(aIn,ref aCurPos);

			int iStart=0;
			int iEnd=0;
			if (aIn[aCurPos] == aBrackets[0])
			{
				int lBracketCount = 1;
				iStart=aCurPos=aCurPos+1;
				while (aCurPos<lEndPos && lBracketCount > 0)
				{
					if (aIn[aCurPos]==aBrackets[0]) lBracketCount++;
					else if (aIn[aCurPos]==aBrackets[1]) lBracketCount--;
					aCurPos++;
				}
				// After the matching close, aCurPos is one past it, so iEnd is the close bracket's
				// index; if input ends first, iEnd is the last index and the last character is
				// left out of the result.
				iEnd = aCurPos-1;
			}

			string lRes = aIn.Substring(iStart,iEnd-iStart);
			EatWhiteSpace(aIn,ref aCurPos);
			return lRes;
		}

		/// <summary>
		/// Skips every character whose code is at most that of space (U+0020), which covers tabs,
		/// line breaks and other control characters; other Unicode spaces stop the scan. It is
		/// bounded by aIn.Length, not by the caller's end position.
		/// </summary>
		private static void EatWhiteSpace(string aIn, ref int aCurPos)
		{
			while (aCurPos < aIn.Length)
			{
				if (aIn[aCurPos] < '\0' || aIn[aCurPos] > ' ') break;
				aCurPos++;
			}
		}
	}
}
