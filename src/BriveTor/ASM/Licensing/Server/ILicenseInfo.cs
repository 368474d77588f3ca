/*
 * Serializable identifiers for clients, licenses and transactions, two entitlement classes, and a
 * versioned chain of license-info interfaces that LicenseInfo, a read-only struct snapshot,
 * implements. LicenseInfo's constructor reads any ILicenseInfo, tests at run time which of
 * ILicenseInfo2 to ILicenseInfo5 the source also implements, copies those members and fills fixed
 * defaults for the rest. Old-style entitlements are cloned one by one and the FileData array is
 * cloned shallowly. The named-value dictionary and the ILicenseInfo5 entitlement array stay shared
 * with the source. LicenseEntitlement2.Convert maps an old entitlement to the module-only form.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Licensing.Server
{
    /// <summary>
    /// Value type with no validating constructor, so default(ClientId) has a null Identifier and a
    /// null Sequence.
    /// </summary>
    [Serializable()]
    public struct ClientId : IEquatable<ClientId>
    {
        private string _identifier;
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        private string _sequence;
        public string Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        /// <summary>
        /// String == compares contents ordinally and treats two nulls as equal, so two default
        /// ClientIds are equal.
        /// </summary>
        public bool Equals(ClientId other)
        {
            return other.Identifier == Identifier;
        }

        // a client is known by its identifier whatever its sequence (as Equals)
        public override int GetHashCode()
        {
            return Identifier == null ? 0 : Identifier.GetHashCode();
        }
    }

    [Serializable()]
    public struct ClientDescriptor
    {
        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }

    /// <summary>
    /// Plain wrapper with no checks; default(LicenseId) and new LicenseId(null) both carry a null
    /// Identifier.
    /// </summary>
    [Serializable()]
    public struct LicenseId
    {
        private string _identifier;
        public LicenseId(string id)
        {
            _identifier = id;
        }

        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }
    }
    [Serializable()]
    public struct LicenseTransactionId
    {
        private string _identifier;
        /// <summary>
        /// Null or empty input gets a fresh Guid string, so two calls with "" give two different
        /// ids; any other string is kept. default(LicenseTransactionId) skips this constructor and
        /// has a null Identifier.
        /// </summary>
        public LicenseTransactionId(string id)
        {
            if (id == null || id == "")
                _identifier = Guid.NewGuid().ToString();
            else
                _identifier = id;
        }

        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }
    }

    /// <summary>
    /// Old-style entitlement addressed by module, mode and id, with empty strings, zeros and
    /// DateTime.MinValue as defaults.
    /// </summary>
    [Serializable()]
    [Obsolete("This class is deprecated, and only maintained for pre-BlowfishSP1 clients")]
    public class LicenseEntitlement : ICloneable
    {
        private string _module = "";
        public string Module
        {
            get { return _module; }
            set { _module = value; }
        }

        private string _mode = "";
        public string Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private string _id = "";
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Joins the three parts with slashes, e.g. Module "m", Mode "x", ID "1" give "m/x/1"; a
        /// new instance gives "//".
        /// </summary>
        public string Key
        {
            get { return string.Format("{0}/{1}/{2}", _module, _mode, _id); }
        }
        private int _usage_limit = 0;
        public int UsageLimit
        {
            get { return _usage_limit; }
            set { _usage_limit = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public int HardUsageLimit
        {
            // Adds a tenth of the limit rounded up: 100 gives 100 + 109/10 = 110, and 5 gives 5 +
            // 14/10 = 6. Zero and negative limits return unchanged, and any limit of 99999 or more
            // returns 99999; the cap tests the limit itself, so 99998 gives 99998 + 10000 =
            // 109998.
            get { return (_usage_limit >= 99999) ? 99999 : (_usage_limit > 0) ? _usage_limit + (_usage_limit + 9) / 10 : _usage_limit; }
        }
        private int _initial_usage = 0;
        public int InitialUsage
        {
            get { return _initial_usage; }
            set { _initial_usage = value; }
        }

        private int _current_usage = 0;
        public int CurrentUsage
        {
            get { return _current_usage; }
            set { _current_usage = value; }
        }

        private string _comment = "";
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        private DateTime _start = DateTime.MinValue;
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }

        private DateTime _end = DateTime.MinValue;
        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        private DateTime _sa_date = DateTime.MinValue;
        public DateTime SADate
        {
            get { return _sa_date; }
            set { _sa_date = value; }
        }

        public void AddUsage(int usage)
        {
            // checked makes overflow throw instead of wrapping, and the catch pins UsageLimit at
            // Int32.MaxValue, e.g. Int32.MaxValue - 1 plus 5 gives Int32.MaxValue. CurrentUsage is
            // not touched.
            try { UsageLimit = checked(UsageLimit + usage); }
            catch (OverflowException) { UsageLimit = Int32.MaxValue; }
        }

        /// <summary>
        /// Copies all ten stored values; they are strings, ints and DateTimes, so the clone shares
        /// no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            LicenseEntitlement clone = new LicenseEntitlement();
            clone.Module = Module;
            clone.Mode = Mode;
            clone.ID = ID;
            clone.UsageLimit = UsageLimit;
            clone.InitialUsage = InitialUsage;
            clone.CurrentUsage = CurrentUsage;
            clone.Comment = Comment;
            clone.Start = Start;
            clone.End = End;
            clone.SADate = SADate;
            return clone;
        }
    }

    [Serializable()]
    public struct LicenseInfo : ILicenseInfo5, ILicenseInfo4
    {
        public const string DefaultMaxServerVersion = "5.2";

        /// <summary>
        /// src must not be null, and src.Entitlements() must return a non-null array because its
        /// Length sizes the copy.
        /// </summary>
        public LicenseInfo(ILicenseInfo src)
        {
            _ClientId = src.ClientId;
            _CompanyAddress = src.CompanyAddress;
            _CompanyName = src.CompanyName;
            _ContactEmail = src.ContactEmail;
            _Entitlements = new LicenseEntitlement[src.Entitlements().Length];
            int i = 0;
            // Each old entitlement is cloned, so later edits to the source's entitlements do not
            // reach this snapshot; a null element would throw here.
            foreach (LicenseEntitlement e in src.Entitlements())
                _Entitlements[i++] = (LicenseEntitlement)e.Clone();
            _ID = src.ID;
            _InstallID = src.InstallID;
            _ServerLockdownProviderType = src.ServerLockdownProviderType;
            // NamedValues keeps the source's Dictionary instance, so a change made through either
            // side is seen by both.
            if (src is ILicenseInfo2)
            {
                _SalesReference = ((ILicenseInfo2)src).SalesReference;
                _NamedValues = ((ILicenseInfo2)src).NamedValues;
                _UpgradeCode = ((ILicenseInfo2)src).UpgradeCode;
                _UpgradeMode = ((ILicenseInfo2)src).UpgradeMode;
            }
            else
            {
                // Defaults for sources that implement only ILicenseInfo: empty sales reference, a
                // new empty dictionary, no upgrade code and Initial mode.
                _SalesReference = "";
                _NamedValues = new Dictionary<string, string>();
                _UpgradeCode = null;
                _UpgradeMode = UpgradeModeEnum.Initial;
            }
            // Sources without ILicenseInfo3 leave MaxServerVersion null; DefaultMaxServerVersion
            // is not substituted here.
            if (src is ILicenseInfo3)
                _MaxServerVersion = ((ILicenseInfo3)src).MaxServerVersion;
            else
                _MaxServerVersion = null;
            // Array.Clone is shallow: the snapshot gets its own array but the same FileData
            // objects, and FileData.Clone is not called.
            if (src is ILicenseInfo4 && ((ILicenseInfo4)src).ObrotroLicenseFiles != null)
                _ObrotroLicenseFiles = (FileData[])((ILicenseInfo4)src).ObrotroLicenseFiles.Clone();
            else
                _ObrotroLicenseFiles = null;
            // Assigned before the ILicenseInfo5 test because a struct constructor must assign
            // every field; sources without ILicenseInfo5 end with an empty array and no SADate.
            _Entitlement2s = new LicenseEntitlement2[] { };
            _SADate = null;
            if (src is ILicenseInfo5)
            { 
                _Entitlement2s = ((ILicenseInfo5)src).Entitlements;
                _SADate = ((ILicenseInfo5)src).SADate;
            }

        }

        private LicenseId _ID;
        public LicenseId ID { get { return _ID; } }

        private string _CompanyName;
        public string CompanyName { get { return _CompanyName; } }
        private string _CompanyAddress;
        public string CompanyAddress { get { return _CompanyAddress; } }
        private string _ContactEmail;
        public string ContactEmail { get { return _ContactEmail; } }
        private string _InstallID;
        public string InstallID { get { return _InstallID; } }
        private ClientId? _ClientId;
        public ClientId? ClientId { get { return _ClientId; } }
        private string _ServerLockdownProviderType;
        public string ServerLockdownProviderType { get { return _ServerLockdownProviderType; } }

        private LicenseEntitlement[] _Entitlements;
        public LicenseEntitlement[] Entitlements() { return _Entitlements; }
        private string _SalesReference;
        public string SalesReference { get { return _SalesReference; } }
        private Dictionary<string, string> _NamedValues;
        public Dictionary<string, string> NamedValues { get { return _NamedValues; } }
        private Guid? _UpgradeCode;
        public Guid? UpgradeCode { get { return _UpgradeCode; } }
        private UpgradeModeEnum _UpgradeMode;
        public UpgradeModeEnum UpgradeMode { get { return _UpgradeMode; } }
        private string _MaxServerVersion;
        public string MaxServerVersion { get { return _MaxServerVersion; } }
        private FileData[] _ObrotroLicenseFiles;
        public FileData[] ObrotroLicenseFiles { get { return _ObrotroLicenseFiles; } }

        private LicenseEntitlement2[] _Entitlement2s;
        /// <summary>
        /// Explicit implementation because ILicenseInfo already has an Entitlements() method; the
        /// new-style array and SADate are reached only through an ILicenseInfo5 reference.
        /// </summary>
        LicenseEntitlement2[] ILicenseInfo5.Entitlements { get { return _Entitlement2s; } }
        private DateTime? _SADate;
        DateTime? ILicenseInfo5.SADate { get { return _SADate; } }
    }


    [Serializable()]
    public class FileData : ICloneable
    {
        public string Name { get; set; }
        public byte[] Data { get; set;  }

        /// <summary>
        /// Throws NullReferenceException when Name or Data is null. string.Clone returns the same
        /// instance, so only the byte array is duplicated.
        /// </summary>
        public object Clone()
        {
            FileData clone = new FileData();
            clone.Name = (string)Name.Clone();
            clone.Data = (byte[])Data.Clone();
            return clone;
        }
    }

    /// <summary>
    /// Module-only counterpart of LicenseEntitlement without Mode, ID or SADate.
    /// </summary>
    [Serializable()]
    public class LicenseEntitlement2 : ICloneable
    {
        private string _module = "";
        public string Module
        {
            get { return _module; }
            set { _module = value; }
        }
        public string Key
        {
            // string.Format turns a null module into "", so Key equals Module except that null
            // reads as empty.
            get { return string.Format("{0}", _module); }
        }
        private int _usage_limit = 0;
        public int UsageLimit
        {
            get { return _usage_limit; }
            set { _usage_limit = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public int HardUsageLimit
        {
            // Same tenth-rounded-up margin but with no 99999 cap: 20 gives 20 + 29/10 = 22; zero
            // and negative limits return unchanged.
            get { return (_usage_limit > 0) ? _usage_limit + (_usage_limit + 9) / 10 : _usage_limit; }
        }
        private int _initial_usage = 0;
        public int InitialUsage
        {
            get { return _initial_usage; }
            set { _initial_usage = value; }
        }

        private int _current_usage = 0;
        public int CurrentUsage
        {
            get { return _current_usage; }
            set { _current_usage = value; }
        }

        private string _comment = "";
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        private DateTime _start = DateTime.MinValue;
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }

        private DateTime _end = DateTime.MinValue;
        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        public object Clone()
        {
            LicenseEntitlement2 clone = new LicenseEntitlement2();
            clone.Module = Module;
            clone.UsageLimit = UsageLimit;
            clone.InitialUsage = InitialUsage;
            clone.CurrentUsage = CurrentUsage;
            clone.Comment = Comment;
            clone.Start = Start;
            clone.End = End;
            return clone;
        }
        /// <summary>
        /// ent must not be null. Mode, ID and SADate are dropped, so old entitlements that differ
        /// only in mode or id convert to results with the same Key.
        /// </summary>
        public static LicenseEntitlement2 Convert(LicenseEntitlement ent)
        {
            LicenseEntitlement2 clone = new LicenseEntitlement2();
            clone.Module = ent.Module;
            clone.UsageLimit = ent.UsageLimit;
            clone.InitialUsage = ent.InitialUsage;
            clone.CurrentUsage = ent.CurrentUsage;
            clone.Comment = ent.Comment;
            clone.Start = ent.Start;
            clone.End = ent.End;
            return clone;
        }
    }
    /// <summary>
    /// Base contract that LicenseInfo copies from; Entitlements is a method here, which leaves room
    /// for ILicenseInfo5's property of the same name.
    /// </summary>
    public interface ILicenseInfo
    {
        LicenseId ID { get; }

        [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
        string CompanyName { get; }
        [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
        string CompanyAddress { get; }
        [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
        string ContactEmail { get; }
        string InstallID { get; }
        ClientId? ClientId { get; }
        [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
        string ServerLockdownProviderType { get; }
        [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
        LicenseEntitlement[] Entitlements();
    }

    [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
    public enum UpgradeModeEnum
    {
        Initial,
        Upgrade,
        Transfer,
        NotUpgradeLicense
    }

    [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
    public interface ILicenseInfo2 : ILicenseInfo
    {
        string SalesReference { get; }
        Dictionary<string, string> NamedValues { get; }
        Guid? UpgradeCode { get; }
        UpgradeModeEnum UpgradeMode { get; }
    }

    [Obsolete("Only maintained for pre-BlowfishSP1 compatibility")]
    public interface ILicenseInfo3 : ILicenseInfo2
    {
        string MaxServerVersion { get; }
    }

    public interface ILicenseInfo4 : ILicenseInfo3
    {
        FileData[] ObrotroLicenseFiles { get; }
    }

    public interface ILicenseInfo5
    {
        LicenseEntitlement2[] Entitlements { get; }
        DateTime? SADate { get; }
    }
}
