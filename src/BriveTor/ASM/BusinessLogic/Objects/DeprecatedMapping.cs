/*
 * Defines DeprecatedMappingItem, a serializable record pairing a pre side and a post side. Each
 * side has an operating system, given by id and name, and an image, given by id, name and string
 * identifier. A delta id identifies the pairing itself. There is no logic here: every property
 * reads and writes its own storage.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// This class is designed to link a deprecated image, with its acceptable 
    /// new image. This is important, because we cannot deal with deprecated
    /// images, but we want their data to come over, and be usefull.
    /// </summary>
    [Serializable]
    public class DeprecatedMappingItem
    {
        #region " Member Variables "

        /// <summary>
        /// Id of this mapping; 0 until set.
        /// </summary>
        private int _delta_id;
        /// <summary>
        /// Each Pre field has a Post counterpart. The class does not check that both sides are
        /// filled or that they differ.
        /// </summary>
        private int _pre_os_id;
        private int _post_os_id;
        private string _pre_os_name;
        private string _post_os_name;
        private string _pre_image_name;
        private string _post_image_name;
        private int _pre_image_id;
        private int _post_image_id;

        #endregion " Member Variables "

        #region " Public Properties "

        public int DeltaId
        {
            get { return _delta_id; }
            set { _delta_id = value; }
        }

        public int PreOSId
        {
            get { return _pre_os_id; }
            set { _pre_os_id = value; }
        }

        public int PostOSId
        {
            get { return _post_os_id; }
            set { _post_os_id = value; }
        }

        public string PreOSName
        {
            get { return _pre_os_name; }
            set { _pre_os_name = value; }
        }

        public string PostOSName
        {
            get { return _post_os_name; }
            set { _post_os_name = value; }
        }

        public string PreImageName
        {
            get { return _pre_image_name; }
            set { _pre_image_name = value; }
        }

        public string PostImageName
        {
            get { return _post_image_name; }
            set { _post_image_name = value; }
        }

        public int PreImageId
        {
            get { return _pre_image_id; }
            set { _pre_image_id = value; }
        }

        public int PostImageId
        {
            get { return _post_image_id; }
            set { _post_image_id = value; }
        }

        /// <summary>
        /// The image identifiers are auto-properties with no named field. They stay null until set,
        /// even when the matching int image id has been set.
        /// </summary>
        public string PreImageIdentifier
        {
            get;
            set;
        }

        public string PostImageIdentifier
        {
            get;
            set;
        }

        #endregion " Public Properties "
    }
}
