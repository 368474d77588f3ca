using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using ICSharpCode.SharpZipLib.Tar;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // The SQL that ships: the database's scripts as the configuration wizard unpacks them (SystemCheck.Database), each line of
    // automatic-scripts.sql, LanroNia's .sql resources, every .sql file of the repository (the rule modules' too) and the SQL
    // of the action presets.
    // Each parses as T-SQL and names only tables, views, functions and columns that the schema, or the SQL itself,
    // creates. (The server's configuration and its SqlScripts are one a process: the tests that set them take turns.)
    [Collection("ServerConfiguration")]
    public class DatabaseScriptTests
    {
        static string RepositoryRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "LanroNia.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        static string ScriptsDir
        {
            get { return Path.Combine(RepositoryRoot(), "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web", "bin"); }
        }

        // The files of BriveTor.ASM.SystemCheck.scripts.gz, by name.
        static SortedDictionary<string, string> DatabaseScripts()
        {
            // Ordinal order sorts the numbered scripts by code point, so 030_procedures.sql comes
            // before 040_data.sql.
            var files = new SortedDictionary<string, string>(StringComparer.Ordinal);
            using (Stream resource = typeof(Library).Assembly.GetManifestResourceStream("BriveTor.ASM.SystemCheck.scripts.gz"))
            using (var tar = new TarInputStream(new GZipStream(resource, CompressionMode.Decompress), Encoding.UTF8))
            {
                // The resource is a tar archive inside gzip.
                for (TarEntry entry; (entry = tar.GetNextEntry()) != null; )
                {
                    if (entry.IsDirectory) continue;
                    var text = new MemoryStream();
                    tar.CopyEntryContents(text);
                    // Entries are keyed by file name alone, so a later entry with the same name in
                    // another folder replaces an earlier one.
                    files[Path.GetFileName(entry.Name)] = Encoding.UTF8.GetString(text.ToArray());
                }
            }
            return files;
        }

        static string SiteDir(string folder)
        {
            return Path.Combine(RepositoryRoot(), "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web", folder);
        }

        static string ResourceText(string name)
        {
            using (var reader = new StreamReader(typeof(Library).Assembly.GetManifestResourceStream(name)))
                return reader.ReadToEnd();
        }

        // The SQL of the action presets as Database.CreateActionPresets makes it (TransformXmlToSql) from the files in the
        // site's rulemodule folder, split into statements where it splits it.
        static List<KeyValuePair<string, string>> ActionPresetsSql()
        {
            // A private static method reached by reflection; if it is renamed, GetMethod returns
            // null and Invoke throws NullReferenceException.
            MethodInfo transform = typeof(BriveTor.ASM.SystemCheck.Database).GetMethod("TransformXmlToSql", BindingFlags.NonPublic | BindingFlags.Static);
            var sql = new List<KeyValuePair<string, string>>();
            foreach (string file in Directory.GetFiles(SiteDir("rulemodule"), "*.xml"))
            {
                string name = Path.GetFileName(file);
                // Two file names have their own stylesheets; every other XML in the folder is
                // taken as a rule module.
                string xslt = name == "action_presets.xml" ? "action_presets_to_sql.xslt"
                    : name == "action_presets_zh-CN.xml" ? "action_presets_globalization_to_sql.xslt" : "rule_action_presets_to_sql.xslt";
                string text = (string)transform.Invoke(null, new object[] { file, ResourceText("BriveTor.ASM.SystemCheck.Files." + xslt) });
                // Only a GO line between CRLF endings splits; a GO with LF endings or trailing
                // spaces stays inside a statement, which the check at 899 catches.
                foreach (string statement in text.Split(new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                    sql.Add(new KeyValuePair<string, string>(name + "/" + xslt, statement));
            }
            return sql;
        }

        // Every piece of SQL that ships, with where it comes from.
        static List<KeyValuePair<string, string>> ShippedSql()
        {
            var sql = new List<KeyValuePair<string, string>>();
            foreach (var file in DatabaseScripts())
                sql.Add(new KeyValuePair<string, string>("scripts.gz/" + file.Key, file.Value));
            foreach (string line in File.ReadAllLines(Path.Combine(ScriptsDir, "automatic-scripts.sql")))
                sql.Add(new KeyValuePair<string, string>("automatic-scripts.sql/" + line.Substring(0, 8), line.Substring(8)));
            var assembly = typeof(Library).Assembly;
            foreach (string name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".sql", StringComparison.OrdinalIgnoreCase)))
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                    sql.Add(new KeyValuePair<string, string>(name, reader.ReadToEnd()));
            string root = RepositoryRoot();
            foreach (string file in Directory.EnumerateFiles(root, "*.sql", SearchOption.AllDirectories))
            {
                // The + 1 skips the separator after the root.
                string relative = file.Substring(root.Length + 1);
                // Excluded at any depth: build output, and the script folders whose SQL is read
                // above.
                if (Regex.IsMatch(relative, @"(^|[\\/])(bin|obj|\.git|SQLScripts|scripts)[\\/]")) continue; // build output; the ones above
                sql.Add(new KeyValuePair<string, string>(relative, File.ReadAllText(file)));
            }
            sql.AddRange(ActionPresetsSql());
            return sql;
        }

        // The callers' placeholders ({APP_IDS}, {MODULE}, {OS_FUNC}, %APP_SID%, ...) as they are filled: a name part where they
        // stand in a name, a number for a list in parentheses, nothing for a clause (joins, more fields, filters), a number
        // elsewhere (or what fill gives for them); those inside string literals stay, other braces go.
        const string NamePart = "__ph__";
        static string FillPlaceholders(string sql, IDictionary<string, string> fill, ICollection<string> names)
        {
            var result = new StringBuilder();
            bool in_string = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                Match m;
                // A -- comment is copied up to its newline, so a quote inside it does not flip
                // in_string.
                if (c == '-' && !in_string && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    if (end < 0) end = sql.Length;
                    result.Append(sql, i, end - i);
                    i = end - 1;
                    continue;
                }
                // A doubled quote ('') flips in_string twice, so the state is the same after it.
                if (c == '\'') in_string = !in_string;
                else if ((c == '{' || c == '%' || c == '<' || c == '[') && !in_string && (m = Regex.Match(sql.Substring(i), @"^(?:\{%?(\w+)%?\}|%([A-Z][A-Z_]*)%|<([a-z_]+)>|\[%(\w+)%\])")).Success)
                {
                    // The forms {NAME}, {%NAME%}, %NAME%, <name> and [%NAME%] are upper-cased, so
                    // <app_ids> and {APP_IDS} share one fill.
                    string name = (m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value + m.Groups[4].Value).ToUpperInvariant();
                    names.Add(name);
                    // The edges of the SQL count as spaces.
                    char before = i > 0 ? sql[i - 1] : ' ', after = i + m.Length < sql.Length ? sql[i + m.Length] : ' ';
                    // The position in a name wins over fill: t_{MODULE} gives t___ph__. Next come
                    // fill, then a lone list, so IN ({FILE_FILTER}) gives IN (1); then a clause
                    // name, so {FILTER} gives a space; otherwise 1.
                    string value;
                    if (char.IsLetterOrDigit(before) || before == '_' || before == '[' || before == '.' || char.IsLetterOrDigit(after) || after == '_' || after == ']' || after == '(' || name.EndsWith("_FUNC") || name.EndsWith("TABLE"))
                        result.Append(NamePart);
                    else if (fill.TryGetValue(name, out value))
                        result.Append(value);
                    else if (before == '(' && after == ')')
                        result.Append('1'); // a list of values: IN ({FILE_FILTER})
                    else if (name.EndsWith("CLAUSE") || name.EndsWith("FILTER") || name.EndsWith("JOIN") || name.EndsWith("FIELDS") || name.Contains("SNIPPET"))
                        result.Append(' ');
                    else
                        result.Append('1');
                    // The loop's i++ supplies the last step past the match.
                    i += m.Length - 1;
                    continue;
                }
                else if ((c == '{' || c == '}') && !in_string)
                    continue; // the braces a caller takes off or puts a condition for
                result.Append(c);
            }
            return result.ToString();
        }

        static TSqlFragment Parse(string sql, out IList<ParseError> errors)
        {
            // a placeholder that the caller fills with a clause, a condition, or values (IN ({FILE_FILTER})), where its name
            // doesn't say so: each in turn takes the first such value that parses, or that moves the first fault further on
            // (as counted from the end, which the fills before the fault don't shift)
            var names = new List<string>();
            var fill = new Dictionary<string, string>();
            string text = FillPlaceholders(sql, fill, names);
            // The true argument turns on quoted identifiers, so "x" is a name and not a string.
            TSqlFragment fragment = new TSql160Parser(true).Parse(new StringReader(text), out errors);
            // Placeholders are tried one by one, in the order they first occur, each with a space,
            // a true condition and then a number.
            foreach (string name in names.Distinct())
                foreach (string value in new[] { " ", " 1 = 1 ", "1" })
                {
                    if (errors.Count == 0) return fragment;
                    var tried = new Dictionary<string, string>(fill);
                    tried[name] = value;
                    string other_text = FillPlaceholders(sql, tried, new List<string>());
                    IList<ParseError> retry;
                    TSqlFragment other = new TSql160Parser(true).Parse(new StringReader(other_text), out retry);
                    // Distance from the end: for example, text of 500 characters failing at 300 is
                    // 200 from the end; a retry of 498 failing at 400 is 98 from the end, so it is
                    // kept.
                    if (retry.Count == 0 || other_text.Length - retry[0].Offset < text.Length - errors[0].Offset)
                    {
                        // A value that is kept stays in fill while the later names are tried.
                        fragment = other; errors = retry; fill = tried; text = other_text;
                    }
                }
            return fragment;
        }

        // What the SQL creates: tables, views and table functions with their columns (null: not known), procedures.
        class Schema
        {
            /// <summary>
            /// A null set means the object is known but its columns are not, so no column is
            /// checked against it.
            /// </summary>
            public readonly Dictionary<string, HashSet<string>> Objects = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            public readonly HashSet<string> Routines = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            static HashSet<string> Names(IEnumerable<string> names)
            {
                var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in names)
                {
                    // A single unnamed column, such as COUNT(*) with no alias, makes the whole set
                    // unknown.
                    if (name == null) return null;
                    set.Add(name);
                }
                return set;
            }

            static IEnumerable<string> SelectNames(QueryExpression query)
            {
                while (query is BinaryQueryExpression) query = ((BinaryQueryExpression)query).FirstQueryExpression;
                while (query is QueryParenthesisExpression) query = ((QueryParenthesisExpression)query).QueryExpression;
                var spec = query as QuerySpecification;
                // For any other query shape the columns are unknown.
                if (spec == null) return new string[] { null };
                return spec.SelectElements.Select(e =>
                {
                    var scalar = e as SelectScalarExpression;
                    if (scalar == null) return null;
                    // An alias wins; otherwise the last part of a column reference is used;
                    // anything else is unnamed.
                    if (scalar.ColumnName != null) return scalar.ColumnName.Value;
                    var column = scalar.Expression as ColumnReferenceExpression;
                    return column != null && column.MultiPartIdentifier != null ? column.MultiPartIdentifier.Identifiers.Last().Value : null;
                });
            }

            public void Add(TSqlFragment fragment)
            {
                foreach (var statement in Statements(fragment))
                {
                    if (statement is CreateTableStatement)
                    {
                        var create = (CreateTableStatement)statement;
                        // A later CREATE of the same name replaces the earlier columns.
                        Objects[create.SchemaObjectName.BaseIdentifier.Value] = Names(create.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value));
                    }
                    else if (statement is ViewStatementBody)
                    {
                        var view = (ViewStatementBody)statement;
                        // An explicit column list on the view takes precedence over its SELECT.
                        Objects[view.SchemaObjectName.BaseIdentifier.Value] = view.Columns.Count > 0
                            ? Names(view.Columns.Select(c => c.Value)) : Names(SelectNames(view.SelectStatement.QueryExpression));
                    }
                    else if (statement is FunctionStatementBody)
                    {
                        var function = (FunctionStatementBody)statement;
                        string name = function.Name.BaseIdentifier.Value;
                        Routines.Add(name);
                        // Inline and multi-statement table functions get columns; a scalar
                        // function is only a routine.
                        if (function.ReturnType is SelectFunctionReturnType)
                            Objects[name] = Names(SelectNames(((SelectFunctionReturnType)function.ReturnType).SelectStatement.QueryExpression));
                        else if (function.ReturnType is TableValuedFunctionReturnType)
                            Objects[name] = Names(((TableValuedFunctionReturnType)function.ReturnType).DeclareTableVariableBody.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value));
                    }
                    else if (statement is ProcedureStatementBody)
                        Routines.Add(((ProcedureStatementBody)statement).ProcedureReference.Name.BaseIdentifier.Value);
                    else if (statement is SelectStatement && ((SelectStatement)statement).Into != null)
                        Objects[((SelectStatement)statement).Into.BaseIdentifier.Value] = Names(SelectNames(((SelectStatement)statement).QueryExpression));
                    else if (statement is AlterTableAddTableElementStatement)
                    {
                        var alter = (AlterTableAddTableElementStatement)statement;
                        HashSet<string> columns;
                        // ALTER TABLE ADD only extends a table already known with known columns;
                        // otherwise it is ignored.
                        if (Objects.TryGetValue(alter.SchemaObjectName.BaseIdentifier.Value, out columns) && columns != null)
                            foreach (var column in alter.Definition.ColumnDefinitions) columns.Add(column.ColumnIdentifier.Value);
                    }
                }
            }
        }

        static IEnumerable<TSqlStatement> Statements(TSqlFragment fragment)
        {
            var all = new AllStatements();
            // The visitor reaches nested statements too, such as those inside procedure bodies and
            // IF blocks, so objects they create are counted.
            fragment.Accept(all);
            return all.Found;
        }

        class AllStatements : TSqlFragmentVisitor
        {
            public readonly List<TSqlStatement> Found = new List<TSqlStatement>();
            public override void Visit(TSqlStatement node) { Found.Add(node); }
        }

        // The names one top-level statement uses.
        class Names : TSqlFragmentVisitor
        {
            public readonly List<SchemaObjectName> Tables = new List<SchemaObjectName>();
            public readonly List<SchemaObjectName> Functions = new List<SchemaObjectName>();
            public readonly List<string> Routines = new List<string>();
            public readonly Dictionary<string, List<string>> Aliases = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Local holds names the statement defines itself (derived tables, CTEs, column
            /// aliases, declared columns, created tables), which are never checked.
            /// </summary>
            public readonly HashSet<string> Local = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public readonly List<MultiPartIdentifier> Columns = new List<MultiPartIdentifier>();
            /// <summary>
            /// Set when some source's columns cannot be known; unqualified columns are then not
            /// checked.
            /// </summary>
            public bool OpenSources;

            void Alias(Identifier alias, string source)
            {
                // A table without an alias is registered under its own name.
                string key = alias == null ? source : alias.Value;
                List<string> sources;
                if (!Aliases.TryGetValue(key, out sources)) Aliases[key] = sources = new List<string>();
                sources.Add(source);
            }

            public override void Visit(NamedTableReference node)
            {
                Tables.Add(node.SchemaObject);
                Alias(node.Alias, node.SchemaObject.BaseIdentifier.Value);
            }
            public override void Visit(SchemaObjectFunctionTableReference node)
            {
                Functions.Add(node.SchemaObject);
                Alias(node.Alias, node.SchemaObject.BaseIdentifier.Value);
            }
            public override void Visit(QueryDerivedTable node) { OpenSources = true; if (node.Alias != null) Local.Add(node.Alias.Value); foreach (var c in node.Columns) Local.Add(c.Value); }
            public override void Visit(InlineDerivedTable node) { OpenSources = true; if (node.Alias != null) Local.Add(node.Alias.Value); foreach (var c in node.Columns) Local.Add(c.Value); }
            public override void Visit(VariableTableReference node) { OpenSources = true; if (node.Alias != null) Local.Add(node.Alias.Value); }
            public override void Visit(OpenXmlTableReference node) { OpenSources = true; }
            public override void Visit(VariableMethodCallTableReference node) { OpenSources = true; if (node.Alias != null) Local.Add(node.Alias.Value); foreach (var c in node.Columns) Local.Add(c.Value); }
            public override void Visit(BuiltInFunctionTableReference node) { OpenSources = true; }
            public override void Visit(GlobalFunctionTableReference node) { OpenSources = true; }
            public override void Visit(CommonTableExpression node) { Local.Add(node.ExpressionName.Value); foreach (var c in node.Columns) Local.Add(c.Value); }
            /// <summary>
            /// Select aliases count as local, so ORDER BY on an alias is not reported.
            /// </summary>
            public override void Visit(SelectScalarExpression node) { if (node.ColumnName != null) Local.Add(node.ColumnName.Value); }
            public override void Visit(ColumnDefinition node) { Local.Add(node.ColumnIdentifier.Value); }
            public override void Visit(DeclareTableVariableBody node) { if (node.VariableName != null) Local.Add(node.VariableName.Value); }
            public override void Visit(CreateTableStatement node) { Local.Add(node.SchemaObjectName.BaseIdentifier.Value); }
            /// <summary>
            /// Index definitions name columns of tables that need not be known here.
            /// </summary>
            public override void Visit(IndexDefinition node) { OpenSources = true; }
            public override void Visit(CreateIndexStatement node) { OpenSources = true; }
            public override void Visit(ExecutableProcedureReference node)
            {
                if (node.ProcedureReference != null && node.ProcedureReference.ProcedureReference != null)
                    Routines.Add(node.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value);
            }
            public override void Visit(FunctionCall node)
            {
                // a function of a schema; not a method of an xml column or variable
                if (node.CallTarget is MultiPartIdentifierCallTarget && !XmlMethods.Contains(node.FunctionName.Value)) Routines.Add(node.FunctionName.Value);
            }
            public override void Visit(ColumnReferenceExpression node)
            {
                // Only regular columns; this leaves out wildcards and pseudo columns such as
                // $action.
                if (node.ColumnType == ColumnType.Regular && node.MultiPartIdentifier != null) Columns.Add(node.MultiPartIdentifier);
            }
        }

        static readonly HashSet<string> XmlMethods = new HashSet<string>(new[] { "value", "query", "exist", "nodes", "modify" }, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// True for objects whose columns this schema cannot know: temp tables, bulk_ tables,
        /// placeholder names, other databases, the sys and INFORMATION_SCHEMA schemas and the old
        /// system tables.
        /// </summary>
        static bool Outside(SchemaObjectName name)
        {
            string table = name.BaseIdentifier.Value;
            string schema = name.SchemaIdentifier == null ? "" : name.SchemaIdentifier.Value;
            // bulk_*: the tables the code creates for SqlBulkCopy before it runs the SQL that reads them
            return table.StartsWith("#") || table.StartsWith("bulk_", StringComparison.OrdinalIgnoreCase) || table.Contains(NamePart) || name.DatabaseIdentifier != null
                || string.Equals(schema, "sys", StringComparison.OrdinalIgnoreCase) || string.Equals(schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)
                || Regex.IsMatch(table, "^sys(objects|indexes|columns|databases|files)$", RegexOptions.IgnoreCase);
        }

        static void Check(Schema schema, string source, TSqlStatement statement, List<string> faults)
        {
            var names = new Names();
            statement.Accept(names);
            var known = new List<string>();
            // an alias named as the target of UPDATE or DELETE
            var aliases = new HashSet<string>(names.Aliases.Where(a => a.Value.Any(s => !string.Equals(s, a.Key, StringComparison.OrdinalIgnoreCase))).Select(a => a.Key), StringComparer.OrdinalIgnoreCase);
            foreach (var table in names.Tables.Concat(names.Functions))
            {
                string name = table.BaseIdentifier.Value;
                if (table.SchemaIdentifier == null && aliases.Contains(name)) continue;
                // a table named with a placeholder is checked when the SQL creates it under the same pattern (ReportingRepositoryService's
                // CreateReportingRepository.sql: repository_assessment_application_{0}, which others name _{MODULE_NAME})
                if ((Outside(table) && !(name.Contains(NamePart) && schema.Objects.ContainsKey(name))) || names.Local.Contains(name)) { names.OpenSources = true; continue; }
                HashSet<string> columns;
                if (!schema.Objects.TryGetValue(name, out columns)) faults.Add(source + ": no table, view or function " + name);
                else if (columns == null) names.OpenSources = true;
                else known.Add(name);
            }
            foreach (var column in names.Columns)
            {
                string name = column.Identifiers.Last().Value;
                if (name.Contains(NamePart) || names.Local.Contains(name)) continue;
                if (column.Count == 1)
                {
                    // An unqualified column is checked only when no source is open, and must exist
                    // in at least one known table.
                    if (!names.OpenSources && known.Count > 0 && !known.Any(t => schema.Objects[t].Contains(name)))
                        faults.Add(source + ": no column " + name + " in " + string.Join(", ", known));
                    continue;
                }
                string qualifier = column.Identifiers[column.Count - 2].Value;
                List<string> sources;
                // Qualifiers that are not table aliases, such as those of derived tables or
                // variables, are left alone.
                if (!names.Aliases.TryGetValue(qualifier, out sources)) continue;
                sources = sources.Where(t => !aliases.Contains(t)).ToList();
                var tables = sources.Where(t => known.Contains(t, StringComparer.OrdinalIgnoreCase)).ToList();
                // Reported only when every source of the qualifier is a known table and none has
                // the column.
                if (tables.Count == sources.Count && !tables.Any(t => schema.Objects[t].Contains(name)))
                    faults.Add(source + ": no column " + qualifier + "." + name);
            }
            foreach (string routine in names.Routines)
                if (!schema.Routines.Contains(routine) && !routine.StartsWith("sp_", StringComparison.OrdinalIgnoreCase) && !routine.StartsWith("xp_", StringComparison.OrdinalIgnoreCase) && !routine.Contains(NamePart))
                    faults.Add(source + ": no procedure or function " + routine);
        }

        [Fact]
        public void ShippedSqlParsesAndNamesWhatTheSchemaCreates()
        {
            var faults = new List<string>();
            var parsed = new List<KeyValuePair<string, TSqlFragment>>();
            foreach (var sql in ShippedSql())
            {
                IList<ParseError> errors;
                TSqlFragment fragment = Parse(sql.Value, out errors);
                if (errors.Count > 0) faults.AddRange(errors.Select(e => sql.Key + ": line " + e.Line + ": " + e.Message));
                else parsed.Add(new KeyValuePair<string, TSqlFragment>(sql.Key, fragment));
            }

            var schema = new Schema();
            // The schema is built from every file before any check, so a script may name an object
            // that a later file creates.
            foreach (var fragment in parsed) schema.Add(fragment.Value);
            foreach (var fragment in parsed)
                foreach (var batch in ((TSqlScript)fragment.Value).Batches)
                    foreach (var statement in batch.Statements)
                        Check(schema, fragment.Key, statement, faults);

            // Only the first 60 faults are shown in the message; the count covers them all.
            Assert.True(faults.Count == 0, faults.Count + " faults:\n" + string.Join("\n", faults.Take(60)));
        }

        [Fact]
        public void TheDatabaseScriptsCreateEveryEntityTableAndTheVersionTheLibraryExpects()
        {
            var scripts = DatabaseScripts();
            Assert.Contains("create_database.sql", scripts.Keys);
            Assert.Contains("{{DB_NAME}}", scripts["create_database.sql"]);

            var schema = new Schema();
            IList<ParseError> errors;
            // Parse errors are ignored here; ShippedSqlParsesAndNamesWhatTheSchemaCreates reports
            // them.
            foreach (var script in scripts) schema.Add(Parse(script.Value, out errors));
            // The entity types are those that derive directly from Entity of themselves, and each
            // needs a table of the class's name.
            foreach (var entity in typeof(Library).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
                && t.BaseType.GetGenericTypeDefinition() == typeof(Entity<>) && t.BaseType.GetGenericArguments()[0] == t))
                Assert.True(schema.Objects.ContainsKey(entity.Name), "no table " + entity.Name);
            Assert.Contains("db_compare_version", schema.Routines);

            int[] version = Library.DBVersion;
            // The version row must match Library.DBVersion: for {5, 2, 0, 17} it reads "VALUES
            // (GETUTCDATE(), 5, 2, 0, 17,".
            Assert.Contains(string.Format("VALUES (GETUTCDATE(), {0}, {1}, {2}, {3},", version[0], version[1], version[2], version[3]), scripts["set_current_version.sql"]);
        }

        [Fact]
        public void TheServersFirstReachOfADatabaseLoadsTheEntityScriptsFromTheScriptsFolder()
        {
            // The instance is set for the whole process; the Collection attribute keeps the tests
            // that set it from running at once.
            Singleton<ServerConfiguration>.SetInstance(new ServerConfiguration(new ServerConfig(
                new System.Collections.Specialized.NameValueCollection { { "SQLScriptsDir", ScriptsDir } })));
            // Nothing listens on port 1, so the connection fails within the five-second timeout.
            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "127.0.0.1,1", ASMDatabase = "LanroNia", SQLTimeout = 5 }));

            // the server's settings from its database (ServiceHelper) initialise the entity layer first: with no SQL Server
            // it stops at the database's version, after the scripts are in
            var e = Assert.ThrowsAny<Exception>(() => BriveTor.ASM.BusinessLogic.Configuration.Initialise(new BriveTor.ASM.Common.BusinessLogic.Transaction(tran)));
            Assert.StartsWith("Failed to initialise Entity Layer", e.Message);
            // The failure must come after the scripts are loaded, not from loading them.
            Assert.DoesNotContain("scripts", e.Message);
            Assert.StartsWith("INSERT INTO [dbo].[spa_config] ([unused_column], [config]) VALUES (@unused_column, @config)",
                SqlScripts.Singleton.GetSqlScript(SqlScripts.BriveTorNamespace, 0x1580101));
            Assert.Equal("DELETE FROM [dbo].[msi_bindimage] WHERE [bindimage_id] = @bindimage_id",
                SqlScripts.Singleton.GetSqlScript(SqlScripts.BriveTorNamespace, 0xB00501));
        }

        // The first login of a new database: the constant rows hold the user Administrator with the password the README gives
        // (stored as User.ValidatePassword checks it), in the role the client names, with every facility the code names.
        [Fact]
        public void TheConstantRowsHoldTheAdministratorWithEveryFacilityTheCodeNames()
        {
            string data = DatabaseScripts()["040_data.sql"];
            // The hash is SHA-1 over the UTF-16 little-endian bytes of "admin", in Base64.
            string hash = Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes("admin")));
            Assert.Contains("SELECT N'Administrator', N'Administrator', N'" + hash + "'", data);
            Assert.Contains("N'Administrators'", data);
            // Every public static property of UIPrivileges must appear as a row (N'value').
            foreach (PropertyInfo facility in typeof(BriveTor.ASM.Common.WebServices.Security.UIPrivileges).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Assert.Contains("(N'" + facility.GetValue(null) + "')", data);
        }

        // The procedures GenericDataProcessor calls (the AD/ConfigMgr import) take each parameter it sends, as it sends it:
        // with no SQL Server each call stops where it executes its command.
        class GenericDataCalls : BriveTor.ASM.BusinessLogic.GenericDataProcessor
        {
            public readonly List<System.Data.Common.DbCommand> Commands = new List<System.Data.Common.DbCommand>();

            void Call(System.Action call)
            {
                // With no server, the execution of the command throws InvalidOperationException;
                // Cmd then still holds that command.
                Assert.Throws<InvalidOperationException>(call);
                Commands.Add(Transaction.DBL_Transaction.Cmd);
            }

            public GenericDataCalls(Transaction tran)
            {
                Transaction = new BriveTor.ASM.Common.BusinessLogic.Transaction(tran);
                Call(() => GetSource("ActiveDirectory", "DOMAIN/dc=domain", "1"));
                var values = new Dictionary<string, List<object>> { { "Name", new List<object> { "x", "y" } }, { "Count", new List<object> { 70000L } },
                    { "When", new List<object> { DateTime.UtcNow } }, { "Flag", new List<object> { true } }, { "Sid", new List<object> { new byte[] { 1 } } } };
                Call(() => AddEntityValues(null, 1, "AdCategory", values));
                // Twenty relations, alternating null and 3 in the last argument, so both forms are
                // sent.
                Call(() => { for (int i = 0; i < 20; i++) AddRelation("child", 1, 2 + i, i % 2 == 0 ? (long?)null : 3); });
            }
        }

        [Fact]
        public void TheGenericDataProceduresTakeWhatTheProcessorSends()
        {
            var declared = new Dictionary<string, Dictionary<string, bool>>(StringComparer.OrdinalIgnoreCase);
            IList<ParseError> errors;
            // Each procedure maps its parameter names to whether they are OUTPUT; a duplicate
            // name, even one differing only in case, makes ToDictionary throw.
            foreach (var statement in Statements(Parse(DatabaseScripts()["030_procedures.sql"], out errors)).OfType<ProcedureStatementBody>())
                declared[statement.ProcedureReference.Name.BaseIdentifier.Value] = statement.Parameters.ToDictionary(p => p.VariableName.Value, p => p.Modifier == Microsoft.SqlServer.TransactSql.ScriptDom.ParameterModifier.Output, StringComparer.OrdinalIgnoreCase);

            var calls = new GenericDataCalls(new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "127.0.0.1,1", ASMDatabase = "LanroNia" })));
            // The procedures must be called in this order, one per Call.
            Assert.Equal(new[] { "add_generic_data_source", "add_generic_data_entity", "add_generic_data_relation" }, calls.Commands.Select(c => c.CommandText));
            foreach (var command in calls.Commands)
                foreach (System.Data.Common.DbParameter parameter in command.Parameters)
                {
                    // The return value is never declared as a parameter.
                    if (parameter.Direction == ParameterDirection.ReturnValue) continue;
                    Assert.True(declared[command.CommandText].ContainsKey(parameter.ParameterName), command.CommandText + " " + parameter.ParameterName);
                    // A parameter sent as Output must be declared OUTPUT; InputOutput is not
                    // checked.
                    if (parameter.Direction == ParameterDirection.Output)
                        Assert.True(declared[command.CommandText][parameter.ParameterName], command.CommandText + " " + parameter.ParameterName + " OUTPUT");
                }
        }

        // The new-database scenario (DatabaseDataDoer.LoadDatabase through SystemCheck.Database) finds what each step asks for: the
        // deprecated and external data (gzipped XML whose tables are the schema's, with its columns), the action presets and
        // their stylesheets (statements apart by GO lines) and the rule modules to install (each in the site's rulemodule folder).
        [Fact]
        public void TheNewDatabaseScenarioFindsTheDataStylesheetsAndModulesItAsksFor()
        {
            var schema = new Schema();
            IList<ParseError> errors;
            foreach (var script in DatabaseScripts()) schema.Add(Parse(script.Value, out errors));
            Func<string, string> unzip = name =>
            {
                using (var reader = new StreamReader(new GZipStream(typeof(Library).Assembly.GetManifestResourceStream("BriveTor.ASM.SystemCheck." + name + ".gz"), CompressionMode.Decompress)))
                    return reader.ReadToEnd();
            };
            var tables = new List<DataTable>();

            string dep = unzip("deprecated.dep_data");
            Assert.Matches("<dep_data modified='(.+)'>", dep);
            var dep_data = new DataSet();
            dep_data.ReadXml(new StringReader(dep));
            tables.AddRange(dep_data.Tables.Cast<DataTable>());
            foreach (string table in new[] { "data_source_type", "data_column", "data_data", "data_row", "data_match_col", "data_source_trust", "data_source",
                "data_column_mapping", "data_source_row_column_data", "data_source_rule_modules_mapping", "prod_setting" })
            {
                var data = new DataSet();
                // ReadSchema takes the column types from the schema inside the XML.
                data.ReadXml(new StringReader(unzip("external." + table)), XmlReadMode.ReadSchema);
                // ReadXml names the table after the XML element, so it is given the database
                // table's name.
                data.Tables[0].TableName = table;
                tables.Add(data.Tables[0]);
            }
            var flat = new XmlDocument();
            flat.LoadXml(unzip("external.data_product_settings_flat"));
            Assert.Equal("ext_data", flat.DocumentElement.Name);
            foreach (DataTable table in tables)
            {
                Assert.True(schema.Objects.ContainsKey(table.TableName), table.TableName);
                // Each column in the data must be a column of the schema's table; the schema may
                // have more.
                Assert.Subset(schema.Objects[table.TableName], new HashSet<string>(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName), StringComparer.OrdinalIgnoreCase));
            }

            var presets = ActionPresetsSql();
            Assert.Contains(presets, p => p.Key.StartsWith("action_presets.xml") && p.Value.Contains("INSERT INTO [dbo].[act_sub_action]"));
            Assert.Contains(presets, p => p.Key.StartsWith("action_presets_zh-CN.xml") && p.Value.Contains("2052"));
            // No GO line may be left inside a statement after the split.
            Assert.DoesNotContain(presets, p => Regex.IsMatch(p.Value, "^GO", RegexOptions.Multiline));

            var install = new XmlDocument();
            install.Load(Path.Combine(RepositoryRoot(), "src", "ZenraDex", "install_rule_modules.xml"));
            var modules = install.SelectNodes("install_rule_modules/rule_module/@filename").Cast<XmlNode>().Select(n => n.Value).ToList();
            // Adding a module to install_rule_modules.xml means changing this count.
            Assert.Equal(14, modules.Count);
            Assert.All(modules, module => Assert.True(File.Exists(Path.Combine(SiteDir("rulemodule"), module)), module));
            // CreateActionPresets applies the presets of each module XML whose second line is its root element
            Assert.Equal(modules.Count, Directory.GetFiles(SiteDir("rulemodule"), "*.xml").Count(f => File.ReadLines(f).ElementAt(1).Contains("<RuleModuleXML>")));
        }

        // Named resources not written: a licensing architecture test the tree doesn't describe (no caller).
        static readonly string[] PendingResources =
        {
            "BriveTor.ASM.DataLayer.EntityLayer.extended.rep_axis_one.is_new_license_architecture.sql",
        };

        // Every manifest resource a folder's code names by its full name (a string literal; those a format fills in, like Report.GetXSLT's
        // per-resolution "{0}.xslt", are checked where they are used).
        static SortedSet<string> NotEmbedded(string folder, string pattern)
        {
            // Resource names are matched exactly, case included.
            var embedded = new HashSet<string>(typeof(Library).Assembly.GetManifestResourceNames());
            var missing = new SortedSet<string>();
            foreach (string file in Directory.EnumerateFiles(Path.Combine(RepositoryRoot(), folder), "*.cs", SearchOption.AllDirectories))
                foreach (Match m in Regex.Matches(File.ReadAllText(file), "\"(" + pattern + ")\""))
                    if (!embedded.Contains(m.Groups[1].Value) && !PendingResources.Contains(m.Groups[1].Value))
                        missing.Add(folder + ": " + m.Groups[1].Value);
            return missing;
        }

        [Fact]
        public void EveryResourceTheDataLayerNamesIsEmbedded()
        {
            var missing = new SortedSet<string>();
            missing.UnionWith(NotEmbedded("src", @"BriveTor\.ASM\.DataLayer\.(?:EntityLayer\.extended|Common)\.[\w.]+\.sql"));
            Assert.True(missing.Count == 0, "not embedded:\n" + string.Join("\n", missing));
        }

        [Fact]
        public void EveryResourceTheReportsRulesAndWizardNameIsEmbedded()
        {
            var missing = new SortedSet<string>();
            missing.UnionWith(NotEmbedded("src", @"BriveTor\.ASM\.BusinessLogic\.[\w.]+\.(?:sql|xslt|html)"));
            missing.UnionWith(NotEmbedded("src", @"BriveTor\.ASM\.Common\.RuleModules\.[\w.]+\.sql"));
            missing.UnionWith(NotEmbedded("src", @"BriveTor\.ASM\.SystemCheck\.[\w.]+\.(?:sql|xslt|xml)"));
            Assert.True(missing.Count == 0, "not embedded:\n" + string.Join("\n", missing));

            // the per-resolution stylesheets Report.GetXSLT names with a format
            foreach (RuleModuleManager.Resolution resolution in new[] { RuleModuleManager.Resolution.quick_start,
                RuleModuleManager.Resolution.app_group_summary, RuleModuleManager.Resolution.err_summary, RuleModuleManager.Resolution.app_detail,
                RuleModuleManager.Resolution.action_summary, RuleModuleManager.Resolution.action_detail })
                Assert.False(string.IsNullOrEmpty(Report.GetXSLT(resolution)), resolution.ToString());
        }
    }
}
