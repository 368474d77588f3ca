using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using ICSharpCode.SharpZipLib.Tar;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // The SQL that ships: the database's scripts as the configuration wizard unpacks them (024 Database), each line of
    // automatic-scripts.sql, LanroNia's .sql resources and every .sql file of the repository (the rule modules' too).
    // Each parses as T-SQL and names only tables, views, functions and columns that the schema, or the SQL itself,
    // creates.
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
            get { return Path.Combine(RepositoryRoot(), "056_BriveTorASMBusinessLogicService", "web", "SQLScripts"); }
        }

        // The files of BriveTor.ASM.SystemCheck.scripts.gz, by name.
        static SortedDictionary<string, string> DatabaseScripts()
        {
            var files = new SortedDictionary<string, string>(StringComparer.Ordinal);
            using (Stream resource = typeof(Library).Assembly.GetManifestResourceStream("BriveTor.ASM.SystemCheck.scripts.gz"))
            using (var tar = new TarInputStream(new GZipStream(resource, CompressionMode.Decompress), Encoding.UTF8))
            {
                for (TarEntry entry; (entry = tar.GetNextEntry()) != null; )
                {
                    if (entry.IsDirectory) continue;
                    var text = new MemoryStream();
                    tar.CopyEntryContents(text);
                    files[Path.GetFileName(entry.Name)] = Encoding.UTF8.GetString(text.ToArray());
                }
            }
            return files;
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
                string relative = file.Substring(root.Length + 1);
                if (Regex.IsMatch(relative, @"(^|[\\/])(bin|obj|\.git|SQLScripts|scripts)[\\/]")) continue; // build output; the ones above
                sql.Add(new KeyValuePair<string, string>(relative, File.ReadAllText(file)));
            }
            return sql;
        }

        // The callers' placeholders ({APP_IDS}, {MODULE}, {OS_FUNC}, %APP_SID%, ...) as they are filled: a name part where they
        // stand in a name, nothing for a clause, a number elsewhere (or what fill gives for them); those inside string
        // literals stay, other braces go.
        const string NamePart = "__ph__";
        static string FillPlaceholders(string sql, IDictionary<string, string> fill, ICollection<string> names)
        {
            var result = new StringBuilder();
            bool in_string = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                Match m;
                if (c == '-' && !in_string && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    if (end < 0) end = sql.Length;
                    result.Append(sql, i, end - i);
                    i = end - 1;
                    continue;
                }
                if (c == '\'') in_string = !in_string;
                else if ((c == '{' || c == '%' || c == '<' || c == '[') && !in_string && (m = Regex.Match(sql.Substring(i), @"^(?:\{%?(\w+)%?\}|%([A-Z][A-Z_]*)%|<([a-z_]+)>|\[%(\w+)%\])")).Success)
                {
                    string name = (m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value + m.Groups[4].Value).ToUpperInvariant();
                    names.Add(name);
                    char before = i > 0 ? sql[i - 1] : ' ', after = i + m.Length < sql.Length ? sql[i + m.Length] : ' ';
                    string value;
                    if (fill.TryGetValue(name, out value))
                        result.Append(value);
                    else if (char.IsLetterOrDigit(before) || before == '_' || before == '[' || before == '.' || char.IsLetterOrDigit(after) || after == '_' || after == ']' || after == '(' || name.EndsWith("_FUNC") || name.EndsWith("TABLE"))
                        result.Append(NamePart);
                    else if (name.EndsWith("CLAUSE") || name.EndsWith("FILTER") || name.Contains("SNIPPET"))
                        result.Append(' ');
                    else
                        result.Append('1');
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
            // doesn't say so: the first that parses so
            var names = new List<string>();
            TSqlFragment fragment = new TSql160Parser(true).Parse(new StringReader(FillPlaceholders(sql, new Dictionary<string, string>(), names)), out errors);
            foreach (string name in names.Distinct())
                foreach (string value in new[] { " ", " 1 = 1 ", "1" })
                {
                    if (errors.Count == 0) return fragment;
                    IList<ParseError> retry;
                    TSqlFragment other = new TSql160Parser(true).Parse(new StringReader(FillPlaceholders(sql, new Dictionary<string, string> { { name, value } }, new List<string>())), out retry);
                    if (retry.Count == 0) { fragment = other; errors = retry; }
                }
            return fragment;
        }

        // What the SQL creates: tables, views and table functions with their columns (null: not known), procedures.
        class Schema
        {
            public readonly Dictionary<string, HashSet<string>> Objects = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            public readonly HashSet<string> Routines = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            static HashSet<string> Names(IEnumerable<string> names)
            {
                var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in names)
                {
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
                if (spec == null) return new string[] { null };
                return spec.SelectElements.Select(e =>
                {
                    var scalar = e as SelectScalarExpression;
                    if (scalar == null) return null;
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
                        Objects[create.SchemaObjectName.BaseIdentifier.Value] = Names(create.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value));
                    }
                    else if (statement is ViewStatementBody)
                    {
                        var view = (ViewStatementBody)statement;
                        Objects[view.SchemaObjectName.BaseIdentifier.Value] = view.Columns.Count > 0
                            ? Names(view.Columns.Select(c => c.Value)) : Names(SelectNames(view.SelectStatement.QueryExpression));
                    }
                    else if (statement is FunctionStatementBody)
                    {
                        var function = (FunctionStatementBody)statement;
                        string name = function.Name.BaseIdentifier.Value;
                        Routines.Add(name);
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
                        if (Objects.TryGetValue(alter.SchemaObjectName.BaseIdentifier.Value, out columns) && columns != null)
                            foreach (var column in alter.Definition.ColumnDefinitions) columns.Add(column.ColumnIdentifier.Value);
                    }
                }
            }
        }

        static IEnumerable<TSqlStatement> Statements(TSqlFragment fragment)
        {
            var all = new AllStatements();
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
            public readonly HashSet<string> Local = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public readonly List<MultiPartIdentifier> Columns = new List<MultiPartIdentifier>();
            public bool OpenSources;

            void Alias(Identifier alias, string source)
            {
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
            public override void Visit(SelectScalarExpression node) { if (node.ColumnName != null) Local.Add(node.ColumnName.Value); }
            public override void Visit(ColumnDefinition node) { Local.Add(node.ColumnIdentifier.Value); }
            public override void Visit(DeclareTableVariableBody node) { if (node.VariableName != null) Local.Add(node.VariableName.Value); }
            public override void Visit(CreateTableStatement node) { Local.Add(node.SchemaObjectName.BaseIdentifier.Value); }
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
                if (node.ColumnType == ColumnType.Regular && node.MultiPartIdentifier != null) Columns.Add(node.MultiPartIdentifier);
            }
        }

        static readonly HashSet<string> XmlMethods = new HashSet<string>(new[] { "value", "query", "exist", "nodes", "modify" }, StringComparer.OrdinalIgnoreCase);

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
                if (Outside(table) || names.Local.Contains(name)) { names.OpenSources = true; continue; }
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
                    if (!names.OpenSources && known.Count > 0 && !known.Any(t => schema.Objects[t].Contains(name)))
                        faults.Add(source + ": no column " + name + " in " + string.Join(", ", known));
                    continue;
                }
                string qualifier = column.Identifiers[column.Count - 2].Value;
                List<string> sources;
                if (!names.Aliases.TryGetValue(qualifier, out sources)) continue;
                sources = sources.Where(t => !aliases.Contains(t)).ToList();
                var tables = sources.Where(t => known.Contains(t, StringComparer.OrdinalIgnoreCase)).ToList();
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
            foreach (var fragment in parsed) schema.Add(fragment.Value);
            foreach (var fragment in parsed)
                foreach (var batch in ((TSqlScript)fragment.Value).Batches)
                    foreach (var statement in batch.Statements)
                        Check(schema, fragment.Key, statement, faults);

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
            foreach (var script in scripts) schema.Add(Parse(script.Value, out errors));
            foreach (var entity in typeof(Library).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
                && t.BaseType.GetGenericTypeDefinition() == typeof(Entity<>) && t.BaseType.GetGenericArguments()[0] == t))
                Assert.True(schema.Objects.ContainsKey(entity.Name), "no table " + entity.Name);
            Assert.Contains("db_compare_version", schema.Routines);

            int[] version = Library.DBVersion;
            Assert.Contains(string.Format("VALUES (GETUTCDATE(), {0}, {1}, {2}, {3},", version[0], version[1], version[2], version[3]), scripts["set_current_version.sql"]);
        }

        [Fact]
        public void TheLibraryLoadsTheEntityScriptsFromTheScriptsFolder()
        {
            Singleton<ServerConfiguration>.SetInstance(new ServerConfiguration(new ServerConfig(
                new System.Collections.Specialized.NameValueCollection { { "SQLScriptsDir", ScriptsDir } })));
            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "127.0.0.1,1", ASMDatabase = "LanroNia", SQLTimeout = 5 }));

            // with no SQL Server it stops at the database's version, after the scripts are in
            var e = Assert.ThrowsAny<Exception>(() => Library.Initialise(tran));
            Assert.DoesNotContain("scripts", e.Message);
            Assert.StartsWith("INSERT INTO [dbo].[spa_config] ([unused_column], [config]) VALUES (@unused_column, @config)",
                SqlScripts.Singleton.GetSqlScript(SqlScripts.BriveTorNamespace, 0x1580101));
            Assert.Equal("DELETE FROM [dbo].[msi_bindimage] WHERE [bindimage_id] = @bindimage_id",
                SqlScripts.Singleton.GetSqlScript(SqlScripts.BriveTorNamespace, 0xB00501));
        }

        // The resources that read the per-module reporting repository tables (repository_assessment_application_<module>),
        // whose columns 044's CreateReportingRepository.sql lays down, and the test for a licensing architecture the tree
        // doesn't describe: not written yet.
        static readonly string[] PendingResources =
        {
            "moe_computer.get_app_rags.sql", "moe_computer.get_apps_by_rag.sql", "moe_group.get_app_rags.sql", "moe_group.get_apps_by_rag.sql",
            "moe_user.get_app_rags.sql", "moe_user.get_apps_by_rag.sql", "prod_forwardpath_getmoduleappdetails.sql",
            "prod_forwardpath_getmodulemultipleappdetails.sql", "prod_forwardpath_getmodulemultipleappdetails_permodule.sql",
            "prod_forwardpath_getimagesforapp.sql", "prod_forwardpath_getpreimagesforapp.sql", "repository_overview_table_union_stub.sql",
            "rep_axis_one.is_new_license_architecture.sql",
        };

        [Fact]
        public void EveryResourceTheDataLayerNamesIsEmbedded()
        {
            var embedded = new HashSet<string>(typeof(Library).Assembly.GetManifestResourceNames());
            var missing = new SortedSet<string>();
            foreach (string part in new[] { "022_DataLayer", "061_OCDv70" })
                foreach (string file in Directory.EnumerateFiles(Path.Combine(RepositoryRoot(), part), "*.cs", SearchOption.AllDirectories))
                    foreach (Match m in Regex.Matches(File.ReadAllText(file), @"""(BriveTor\.ASM\.DataLayer\.(?:EntityLayer\.extended|Common)\.([\w.]+\.sql))"""))
                        if (!embedded.Contains(m.Groups[1].Value) && !PendingResources.Contains(m.Groups[2].Value))
                            missing.Add(m.Groups[1].Value);
            Assert.True(missing.Count == 0, "not embedded:\n" + string.Join("\n", missing));
        }
    }
}
