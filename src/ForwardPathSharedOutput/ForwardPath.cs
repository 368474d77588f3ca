/*
 * Defines the data passed between a report script and its host: effort-estimate settings, package
 * and targeting records, report cells with culture-aware formatting, equality and ordering, named
 * groups of cells, and per-application output with fixed and custom columns. A host implements
 * IForwardPathHost to return effort settings for each module identifier. A script derives from
 * ForwardPathScriptBase, which keeps the host and a single ForwardPathReportSettings holding the
 * group list and a summary column dictionary. Column dictionaries create a blank cell whenever a
 * missing name is read through the indexer, so reading a column also adds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ForwardPathSharedOutput
{
	[Serializable]
	public enum ActionComplexity
	{
		/// <summary>
		/// Zero is the value of any unset ActionComplexity field, so Undefined marks a complexity
		/// that was never assigned.
		/// </summary>
		Undefined = 0,
		Easy,
		Medium,
		Hard
	}

	/// <summary>
	/// Every property has a private setter, so an Action cannot change after it is constructed.
	/// </summary>
	public sealed class Action
	{
		public Action(String identifier, String name, ActionComplexity complexity, RAG rag, SubAction subAction)
		{
			this.Identifier = identifier;
			this.Name = name;
			this.Complexity = complexity;
			this.RAG = rag;
			this.SubAction = subAction;
		}

		public String Identifier { get; private set; }
		public String Name { get; private set; }
		public ActionComplexity Complexity { get; private set; }
		public RAG RAG { get; private set; }
		public SubAction SubAction { get; private set; }
	}
	public sealed class DeploymentSettings
	{
		public String DeployType { get; set; }
		public String Name { get; set; }
		public String Command { get; set; }
	}
	public sealed class EffortCalculatorSettings
	{
		/// <summary>
		/// Every property starts with a preset value, so a host can return a new instance and
		/// override only what differs. Hours are whole numbers except AppStagingHours, which is
		/// Double and can hold fractions.
		/// </summary>
		public EffortCalculatorSettings()
		{
			this.CustomerName = "Obrotro Customer";
			this.AppsInPortfolio = 1;
			this.Currency = "USD";
			this.WorkingDaysInMonth = 20;
			this.WorkingHoursInDay = 8;
			this.SmokeTestingHours = 8;
			this.AppsExceptionsPercent = 10;
			this.AppsWithIssuesPercent = 30;
			this.IdentifyAndFixHours = 24;
			this.MsiPercent = 60;
			this.LicenseCost = 0;
			this.AppStagingHours = 2;
			this.RemediationTeamSize = 3;
			this.TestingStagingTeamSize = 5;
			this.RemediatorCostPerDay = 400;
			this.TesterStagerCostPerDay = 200;
			this.ProjectManagerCostPerDay = 600;
			this.SimpleAppEasyRemediationHours = 1;
			this.NormalAppEasyRemediationHours = 2;
			this.ComplexAppEasyRemediationHours = 4;
			this.SimpleAppMediumRemediationHours = 2;
			this.NormalAppMediumRemediationHours = 6;
			this.ComplexAppMediumRemediationHours = 8;
			this.SimpleAppHardRemediationHours = 4;
			this.NormalAppHardRemediationHours = 8;
			this.ComplexAppHardRemediationHours = 24;
			this.SimpleAppTestingHours = 1;
			this.NormalAppTestingHours = 2;
			this.ComplexAppTestingHours = 4;
		}

		public String CustomerName { get; set; }
		public Int32 AppsInPortfolio { get; set; }
		public String Currency { get; set; }
		public Int32 WorkingDaysInMonth { get; set; }
		public Int32 WorkingHoursInDay { get; set; }
		public Int32 SmokeTestingHours { get; set; }
		public Int32 AppsExceptionsPercent { get; set; }
		public Int32 AppsWithIssuesPercent { get; set; }
		public Int32 IdentifyAndFixHours { get; set; }
		public Int32 MsiPercent { get; set; }
		public Int32 LicenseCost { get; set; }
		public Double AppStagingHours { get; set; }
		public Int32 RemediationTeamSize { get; set; }
		public Int32 TestingStagingTeamSize { get; set; }
		public Int32 RemediatorCostPerDay{ get; set; }
		public Int32 TesterStagerCostPerDay { get; set; }
		public Int32 ProjectManagerCostPerDay { get; set; }
		public Int32 SimpleAppEasyRemediationHours { get; set; }
		public Int32 NormalAppEasyRemediationHours { get; set; }
		public Int32 ComplexAppEasyRemediationHours { get; set; }
		public Int32 SimpleAppMediumRemediationHours { get; set; }
		public Int32 NormalAppMediumRemediationHours { get; set; }
		public Int32 ComplexAppMediumRemediationHours { get; set; }
		public Int32 SimpleAppHardRemediationHours { get; set; }
		public Int32 NormalAppHardRemediationHours { get; set; }
		public Int32 ComplexAppHardRemediationHours { get; set; }
		public Int32 SimpleAppTestingHours { get; set; }
		public Int32 NormalAppTestingHours { get; set; }
		public Int32 ComplexAppTestingHours { get; set; }
	}

	/// <summary>
	/// Each fixed report column gets its own width and visibility object. Only Cost uses the
	/// extended attributes, because it is the only column here that has a format.
	/// </summary>
	[Serializable]
	public class StaticColumns
	{
		public ColumnAttributes Application = new ColumnAttributes();
		public ColumnAttributes Manufacturer = new ColumnAttributes();
		public ColumnAttributes Version = new ColumnAttributes();
		public ColumnAttributes SourcePath = new ColumnAttributes();
		public ColumnAttributes Outcome = new ColumnAttributes();
		public ColumnAttributes RAG = new ColumnAttributes();
		/// <summary>
		/// "{0:C}" is the standard .NET currency specifier, so the symbol and separators come from
		/// the culture used to format the value.
		/// </summary>
		public ExtendedColumnAttributes Cost = new ExtendedColumnAttributes { Format = "{0:C}" };
		public ColumnAttributes Description = new ColumnAttributes();
	}

	[Serializable]
	public class ForwardPathReportCell:IEquatable<ForwardPathReportCell>, IComparable<ForwardPathReportCell>, IComparable
	{
		/// <summary>
		/// The setter is protected, so only subclasses can rename a cell once it exists.
		/// </summary>
		public String Name { get; protected set; }
		/// <summary>
		/// Culture in which this value should be reported.
		/// </summary>
		public String Culture { get; set; }
		/// <summary>
		/// Raw value.
		/// </summary>
		public Object Value { get; set; }
		/// <summary>
		/// Format of the value.
		/// </summary>
		public String Format { get; set; }
		/// <summary>
		/// The constructor is internal, so code outside this assembly gets cells only through
		/// ForwardPathCustomField or the column dictionary indexer. "{0}" prints the value's own
		/// ToString.
		/// </summary>
		internal ForwardPathReportCell(String name) { this.Name = name; this.Format = "{0}"; }
		/// <summary>
		/// A null Value gives an empty string whatever the Format. A non-empty Culture is looked up
		/// by name, and GetCultureInfo throws CultureNotFoundException for unknown names. For
		/// example, Value 1234.5 with Format "{0:N2}" and Culture "de-DE" gives "1.234,50".
		/// </summary>
		public override String ToString()
		{
			if (Value==null)
				return String.Empty;

			if (!String.IsNullOrEmpty(Culture))
				return String.Format(System.Globalization.CultureInfo.GetCultureInfo(Culture), Format, Value);
			else
				return String.Format(Format, Value);
		}
		public override Boolean Equals(Object obj)
		{
			return this.Equals(obj as ForwardPathReportCell);
		}
		/// <summary>
		/// Equality looks only at Value, so cells with different Name, Format or Culture are equal
		/// when their values are. Two null values are equal. Boxed numbers of different types, such
		/// as Int32 5 and Int64 5, are not.
		/// </summary>
		public Boolean Equals(ForwardPathReportCell other)
		{
			return (!Object.ReferenceEquals(other, null)) && (Object.ReferenceEquals(other.Value,Value) || (!Object.ReferenceEquals(Value, null) && Value.Equals(other.Value)));
		}
		/// <summary>
		/// Two null references are equal. A null on only one side is unequal, because x.Equals(y)
		/// returns false for a null y.
		/// </summary>
		public static Boolean operator ==(ForwardPathReportCell x, ForwardPathReportCell y)
		{
			return (Object.ReferenceEquals(x, y) || (!Object.ReferenceEquals(x, null) && x.Equals(y)));
		}
		public static Boolean operator !=(ForwardPathReportCell x, ForwardPathReportCell y)
		{
			return !(x == y);
		}
		/// <summary>
		/// The hash comes from Value alone, matching Equals. A null Value hashes like an empty
		/// string.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return (Value ?? String.Empty).GetHashCode();
		}
		/// <summary>
		/// Nulls sort first. If the other cell or its value is null, the result is 0 when this
		/// value is also null and 1 otherwise. The else branch returns -1 when only this value is
		/// null.
		/// </summary>
		public Int32 CompareTo(ForwardPathReportCell other)
		{
			if (Object.ReferenceEquals(other, null) || Object.ReferenceEquals(other.Value, null))
				return (Object.ReferenceEquals(Value, null) ? 0 : 1);

			//other value is not NULL.
			if (!Object.ReferenceEquals(Value, null))
			{

				// This value's IComparable is used first. Values of different types, such as Int32
				// against Double, reach Int32.CompareTo, which throws ArgumentException.
				if (Value is IComparable)
					return ((IComparable)Value).CompareTo(other.Value);
				else if (other.Value is IComparable)
					return -Math.Sign(((IComparable)other.Value).CompareTo(Value));
				else
					return Value.ToString().CompareTo(other.Value.ToString());
			}
			else
			{
				return -1;
			}

		}
		/// <summary>
		/// An argument that is not a ForwardPathReportCell becomes null. This cell then sorts after
		/// it, unless this cell's Value is also null.
		/// </summary>
		Int32 IComparable.CompareTo(Object obj)
		{
			return CompareTo(obj as ForwardPathReportCell);
		}
	}

	[Serializable]
	public sealed class ForwardPathCustomField : ForwardPathReportCell
	{
		/// <summary>
		/// Hides the base Name to add a public setter, so a field made with the parameterless
		/// constructor can be named afterwards.
		/// </summary>
		public new String Name { get { return base.Name; } set { base.Name=value;} }
		/// <summary>
		/// Width and visibility for the field's column are held here, apart from the Format and
		/// Culture used to render the value.
		/// </summary>
		public ColumnAttributes Display = new ColumnAttributes();
		public ForwardPathCustomField() : base(String.Empty) { }
		/// <summary>
		/// Only Format and Culture are copied from the attributes, not Width or Visible. A null
		/// attributes argument throws NullReferenceException.
		/// </summary>
		public ForwardPathCustomField(String name, Object value, ExtendedColumnAttributes attributes)
			: base(name)
		{
			this.Value = value;
			this.Format = attributes.Format;
			this.Culture = attributes.Culture;
		}
	}

	[Serializable]
	public class ColumnAttributes
	{
		/// <summary>
		/// Width starts at 0, and columns are visible unless Visible is set to false.
		/// </summary>
		public Int32 Width;
		public Boolean Visible = true;
	}

	[Serializable]
	public class ExtendedColumnAttributes : ColumnAttributes
	{
		public String Culture;
		public String Format = "{0}";
	}
	public sealed class ForwardPathModule
	{
		public RAG RAG { get; set; }
		public RAG External { get; set; }
		public RAG ActionRAG { get; set; }
		public String ActionName { get; set; }
		/// <summary>
		/// Images is created in the constructor, so it is empty rather than null unless a caller
		/// assigns null.
		/// </summary>
		public List<TargetImage> Images { get; set; }
		public ForwardPathModule()
		{
			this.Images=new List<TargetImage>();
		}
	}
	public sealed class ForwardPathPackage
	{
		public String Name;
		public String Manufacturer;
		public String Version;
		public String SourcePath;
		public DateTime CreationDate;
		public List<DeploymentSettings> Installs = new List<DeploymentSettings>();
	}
	/// <summary>
	/// Wraps a Dictionary so the indexer can create cells on demand. Every other member forwards to
	/// the same dictionary.
	/// </summary>
	[Serializable]
	sealed class ForwardPathReportColumns : IDictionary<String, ForwardPathReportCell>
	{
		readonly Dictionary<String, ForwardPathReportCell> _internal;
		readonly ICollection<KeyValuePair<String, ForwardPathReportCell>> _internalCollection;
		public void Add(String key, ForwardPathReportCell value) { _internal.Add(key, value); }
		public Boolean ContainsKey(String key) { return _internal.ContainsKey(key); }
		public ICollection<String> Keys { get { return _internal.Keys; } }
		public Boolean Remove(String key) { return _internal.Remove(key); }
		public Boolean TryGetValue(String key, out ForwardPathReportCell value) { return _internal.TryGetValue(key, out value); }
		public ICollection<ForwardPathReportCell> Values { get { return _internal.Values; } }
		public void Clear() { _internal.Clear(); }
		public Boolean Contains(KeyValuePair<String, ForwardPathReportCell> item) { return _internal.Contains(item); }
		public Int32 Count { get { return _internal.Count; } }
		public IEnumerator<KeyValuePair<string, ForwardPathReportCell>> GetEnumerator() { return _internal.GetEnumerator(); }
		void ICollection<KeyValuePair<string, ForwardPathReportCell>>.Add(KeyValuePair<String, ForwardPathReportCell> item) { _internalCollection.Add(item); }
		void ICollection<KeyValuePair<string, ForwardPathReportCell>>.CopyTo(KeyValuePair<string, ForwardPathReportCell>[] array, Int32 arrayIndex) { _internalCollection.CopyTo(array, arrayIndex); }
		Boolean ICollection<KeyValuePair<string, ForwardPathReportCell>>.IsReadOnly { get { return _internalCollection.IsReadOnly; } }
		Boolean ICollection<KeyValuePair<string, ForwardPathReportCell>>.Remove(KeyValuePair<string, ForwardPathReportCell> item) { return _internalCollection.Remove(item); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _internal.GetEnumerator(); }
		/// <summary>
		/// Both fields refer to the same Dictionary instance. Explicit ICollection calls through
		/// _internalCollection therefore change the same data as the public methods.
		/// </summary>
		public ForwardPathReportColumns() { _internalCollection = _internal = new Dictionary<String, ForwardPathReportCell>(); }
		/// <summary>
		/// Reading a missing name adds a new cell with that name, an empty Value and Format "{0}",
		/// and returns it. A read therefore raises Count and the cell appears in later enumeration;
		/// use ContainsKey or TryGetValue to test without adding. Setting stores the given cell,
		/// null included, replacing any existing entry.
		/// </summary>
		public ForwardPathReportCell this[String name]
		{
			get
			{
				ForwardPathReportCell value;
				if (!_internal.TryGetValue(name, out value))
					_internal.Add(name, value = new ForwardPathReportCell(name));
				return value;
			}
			set
			{
				_internal[name] = value;
			}
		}
	}
	[Serializable]
	public sealed class ForwardPathReportGroup
	{
		readonly String _name;
		public String Name { get { return _name; } }
		readonly ForwardPathReportColumns _columns = new ForwardPathReportColumns();
		public ForwardPathReportGroup(String name) { _name = name; }
		public IDictionary<String, ForwardPathReportCell> Columns { get { return _columns; } }
		/// <summary>
		/// Appends each column in dictionary enumeration order, using the cell's ToString. A group
		/// "Office" with a Cost cell holding 12.5 gives Office, Cost = "12.5" under a culture that
		/// uses a decimal point.
		/// </summary>
		public override String ToString()
		{
			var sb = new StringBuilder(Name);
			foreach (var p in Columns)
				sb.AppendFormat(", {0} = \"{1}\"", p.Key, p.Value);
			return sb.ToString();
		}
	}
	[Serializable]
	public sealed class ForwardPathReportOutput
	{
		public String Outcome;
		/// <summary>
		/// The nullable type lets "no rating" stay distinct from RAG.Unknown, which is just the
		/// zero value.
		/// </summary>
		public RAG? Rag;
		public Decimal Cost;
		public String Description;
		public RemediationView RemediationView;
		public StaticColumns Display = new StaticColumns();
		/// <summary>
		/// These lists are readonly, so the references cannot be replaced, but callers add and
		/// remove names freely.
		/// </summary>
		public readonly List<String> RemediationModules = new List<String>();
		public readonly List<String> ReportGroups = new List<String>();
		/// <summary>
		/// Twenty fixed custom slots each start with an empty name and a null Value, so an unused
		/// slot renders as an empty string.
		/// </summary>
		public ForwardPathCustomField CustomField1 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField2 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField3 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField4 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField5 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField6 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField7 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField8 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField9 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField10 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField11 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField12 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField13 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField14 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField15 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField16 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField17 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField18 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField19 = new ForwardPathCustomField();
		public ForwardPathCustomField CustomField20 = new ForwardPathCustomField();
	}

	[Serializable]
	public sealed class ForwardPathReportSettings
	{
		readonly List<ForwardPathReportGroup> _groups = new List<ForwardPathReportGroup>();
		readonly ForwardPathReportColumns _summary = new ForwardPathReportColumns();
		Nullable<Boolean> _displayGroups;

		public String ApplicationSortBy { get; set; }

		public Boolean ApplicationSortDescending { get; set; }

		public String GroupSortBy { get; set; }

		public Boolean GroupSortDescending { get; set; }

		/// <summary>
		/// An explicitly set value always wins. Otherwise groups are shown when there are two or
		/// more, or when the single group has a non-empty name. No groups gives false, one group
		/// named "" gives false, and one group named "A" gives true. The setter takes a plain
		/// Boolean, so once set the computed rule no longer applies.
		/// </summary>
		public Boolean DisplayGroups { get { return this._displayGroups ?? (_groups != null && _groups.Count > 0 && (_groups.Count > 1 || !String.IsNullOrEmpty(_groups[0].Name))); } set { _displayGroups = value; } }

		/// <summary>
		/// Returns the live list, so scripts add groups directly and DisplayGroups sees them
		/// immediately.
		/// </summary>
		public IList<ForwardPathReportGroup> Groups { get { return _groups; } }

		public IDictionary<String, ForwardPathReportCell> Summary { get { return _summary; } }
	}
	/// <summary>
	/// Stores the host given at construction and creates one settings object per script instance.
	/// Every hook is virtual with an empty default, so a script overrides only what it needs.
	/// </summary>
	public abstract class ForwardPathScriptBase : IForwardPathScript
	{
		readonly IForwardPathHost _host;
		readonly ForwardPathReportSettings _settings = new ForwardPathReportSettings();
		protected ForwardPathScriptBase(IForwardPathHost host) { _host = host; }
		public IForwardPathHost Host { get { return _host; } }
		public ForwardPathReportSettings Settings { get { return _settings; } }
		public virtual void Initialize() { }
		public virtual void OnProcessingComplete() { }
		public virtual void ProcessGroup(ForwardPathReportGroup group) { }
		/// <summary>
		/// With no override, every group column summary is an empty string.
		/// </summary>
		public virtual String GetGroupColumnSummary(String groupColumnName) { return String.Empty; }
	}
	public sealed class PriorImage
	{
		public String Name { get; set; }
		public RAG RAG { get; set; }
		public RAG ActionRAG { get; set; }
	}
	public sealed class SubAction
	{
		public SubAction(String identifier, String name)
		{
			this.Identifier = identifier;
			this.Name = name;
		}

		public String Identifier { get; private set; }
		public String Name { get; private set; }
	}
	public sealed class TargetedComputer
	{
		public String DnsName;
		public String Name;
		public String UniqueName;
		public String OSBuildNumber;
		public String OSCSDVersion;
		public String OSMajorVersion;
		public String OSMinorVersion;
		public String OSName;
	}
	public sealed class TargetedUser
	{
		public String Name;
		public String Domain;
		public String UniqueName;
		public String UserName;
	}
	public sealed class TargetImage
	{
		public String Name { get; set; }
		public String DefaultPriorImage { get; set; }
		public RAG RAG { get; set; }
		public RAG ActionRAG { get; set; }
		/// <summary>
		/// PriorImages is created with the object, so it starts as an empty list.
		/// </summary>
		public List<PriorImage> PriorImages = new List<PriorImage>();
	}
	public sealed class TriggeredRule
	{
		public String Group { get; set; }
		public String Identifier { get; set; }
		public String ModuleIdentifier { get; set; }
		public RAG OriginalRAG { get; set; }
		public RAG CustomisedRAG { get; set; }
		public String Name { get; set; }
		public String Manifestation { get; set; }
		public String Remediation { get; set; }
		public Action Action { get; set; }
	}

	/// <summary>
	/// The numbers are fixed explicitly, so casts between RAG and Int32 map 0 to Unknown through 4
	/// to Locked.
	/// </summary>
	[Serializable]
	public enum RAG
	{
		Unknown=0,
		Red = 1,
		Amber = 2,
		Green = 3,
		Locked = 4
	}

	[Serializable]
	public enum RemediationView
	{
		/// <summary>
		/// Issues is the zero value, so a ForwardPathReportOutput whose RemediationView is never
		/// set uses Issues.
		/// </summary>
		Issues = 0,
		Actions = 1
	}

	/// <summary>
	/// Called with a module identifier; the returned settings feed the effort figures for that
	/// module.
	/// </summary>
	public interface IForwardPathHost
	{
		EffortCalculatorSettings GetEffortCalculatorSettings(String moduleIdentifier);
	}
	public interface IForwardPathScript
	{
		IForwardPathHost Host { get; }
		ForwardPathReportSettings Settings { get; }
		void Initialize();
		void ProcessGroup(ForwardPathReportGroup group);
		String GetGroupColumnSummary(String groupColumnName);
		void OnProcessingComplete();
	}
}
