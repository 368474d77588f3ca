/*
 * Wraps one SMS_Content row, caching its numeric content id and content source text; these are the
 * two columns that WqlDeploymentType.ContentQueryString selects.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlContent : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "ContentDescription",
            "ContentFlags",
            "ContentHash",
            "ContentHashVersion",
            "ContentID",
            "ContentSource",
            "ContentType",
            "ContentUniqueID",
            "ContentVersion",
            "ObjectTypeID",
            "RelatedContentID",
            "SecurityKey"
        };
        #region Properties
        private int _contentID;
        private string _contentSource = "";
        #endregion

        #region Constructor
        public WqlContent(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            // A direct (int) unbox requires the boxed value to be exactly an int; any other type
            // throws InvalidCastException.
            _contentID = (int)this["ContentID"];
            _contentSource = this["ContentSource"].ToString();
        }
        #endregion

        #region Public Properties
        public int ContentID { get { return _contentID; } }
        public string ContentSource { get { return _contentSource; } }
        #endregion
    }
}
