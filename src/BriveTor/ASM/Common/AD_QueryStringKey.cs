/*
 * Gathers string keys as public constants on one class, each value starting with the text held in
 * Prefix. The class has no state or methods and only supplies these fixed text values.
 */
namespace BriveTor.ASM.Common

{
    /// <summary>
    /// Each const value is copied into every assembly that compiles against it, so changing a value
    /// means rebuilding those assemblies as well.
    /// </summary>
    public class QKey
    {                
        #region constants
        /// <summary>
        /// All other constants here begin with this text, so a test of a string's start against
        /// Prefix matches each of them.
        /// </summary>
        public const string Prefix = "FRMKEY_";
        public const string RULE = "FRMKEY_RULE";
        public const string GROUP = "FRMKEY_GROUP";
        public const string GROUP_TYPE = "FRMKEY_GROUP_TYPE";
        public const string MODE = "FRMKEY_MODE";
        public const string ROWS = "FRMKEY_ROWS";
        /// <summary>
        /// Several keys begin with another key's full text, e.g. FRMKEY_FILTER is the start of
        /// FRMKEY_FILTER_COLUMN, so only a whole-string comparison tells them apart.
        /// </summary>
        public const string FILTER = "FRMKEY_FILTER";
        public const string FILTER_COLUMN = "FRMKEY_FILTER_COLUMN";
        public const string FILTER_VALUE = "FRMKEY_FILTER_VALUE";
        public const string FILTER_OPTION = "FRMKEY_FILTER_OPTION";
        public const string TOKEN = "FRMKEY_TOKEN";
        public const string MODULE_ID = "FRMKEY_MODULE_ID";
        public const string SELECTED_APP_SIDS = "FRMKEY_SELECTED_APP_SIDS";
        public const string CUSTOMISATION = "FRMKEY_CUSTOMISATION";
        public const string SELECTION = "FRMKEY_SELECTION";
        public const string ORIG_APP_SIDS = "FRMKEY_ORIG_APP_SIDS";        
        public const string APP_SID = "FRMKEY_APP_SID";
        public const string APP_SIDS = "FRMKEY_APP_SIDS";
        public const string PREIMAGE = "FRMKEY_PREIMAGE";
        /// <summary>
        /// The value ends in POSTIMAGE, so it differs from what the constant's name suggests.
        /// </summary>
        public const string IMAGE = "FRMKEY_POSTIMAGE";
        public const string CHECKED_REPORTS = "FRMKEY_CHECKED_REPORTS";
        public const string SELECTED_MODULE_ID = "FRMKEY_SELECTED_MODULE_ID";
        public const string RESOLUTION = "FRMKEY_RESOLUTION";
        public const string APP_GROUPS = "FRMKEY_APP_GROUPS";
        public const string PAGE = "FRMKEY_PAGE";
        public const string SORT = "FRMKEY_SORT";
        public const string SORT_ORDER = "FRMKEY_SORT_ORDER";
        public const string SORT_KEY = "FRMKEY_SORT_KEY";
        public const string REPORT = "FRMKEY_REPORT";
        public const string ITEM_TYPE = "FRMKEY_ITEM_TYPE";
        public const string TREE = "FRMKEY_TREE";
        public const string ACTION = "FRMKEY_ACTION";
        /// <summary>
        /// The value has an underscore between SEARCH and FOR that the constant's name does not.
        /// </summary>
        public const string SEARCHFOR = "FRMKEY_SEARCH_FOR";
        public const string BINARIES = "FRMKEY_BINARIES";
        public const string TABLE = "FRMKEY_TABLE";        
        public const string RULE_IDENTIFIER = "FRMKEY_RULE_IDENTIFIER";
        public const string SWITCHING_VIEW = "FRMKEY_SWITCHING_VIEW";
        public const string APP_NAME = "FRMKEY_APP_NAME";
        public const string APP_ID = "FRMKEY_APP_ID";
        public const string PAGE_SIZE = "FRMKEY_PAGE_SIZE";
        public const string EXPORT_TYPE = "FRMKEY_EXPORT_TYPE";
        public const string GRID = "FRMKEY_GRID";
        public const string RAG = "FRMKEY_RAG";
        public const string REDAMBER = "FRMKEY_REDAMBER";
        public const string COST = "FRMKEY_COST";
        #endregion
    }
}
