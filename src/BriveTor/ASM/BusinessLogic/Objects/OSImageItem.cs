/*
 * Describes one OS image by image id, OS id, an optional layer set id, name, description, OS
 * product name, version parts, a CSD version string, a system flag and a string identifier. It
 * overrides neither Equals nor GetHashCode. Two instances therefore compare equal only when they
 * are the same object, and ModuleImageConfiguration uses that comparison to decide whether an
 * image changed.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class OSImageItem
    {
        #region " Member Variables "
        private int     _imageid;
        private int     _osid;
        /// <summary>
        /// Explicitly null, so an image with no layer set holds null rather than 0.
        /// </summary>
        private int?    _layerset_id = null;
        private string  _imagename;
        private string  _imagedescription;
        private string  _osproductname;
        /// <summary>
        /// Major, minor and build are separate ints, each 0 until set. For example, major 6, minor
        /// 1 and build 7601 are held in three fields rather than as one version string.
        /// </summary>
        private int     _osmajorversion;
        private int     _osminorversion;
        private int     _osbuildnumber;
        private string  _oscsdversion;
        /// <summary>
        /// False by default.
        /// </summary>
        private bool    _issystem;
        private string  _identifier;
        #endregion " End Member Variables "

        #region " Public Properties "
        
        public int Imageid
        {
            get{ return _imageid;}
            set{ _imageid=value;}
        }

        public int OSid
        {
            get{ return _osid;}
            set{ _osid=value;}
        }

        public int? LayersetID
        {
            get{ return _layerset_id;}
            set{ _layerset_id=value;}
        }

        public string ImageName
        {
            get{ return _imagename;}
            set{ _imagename=value;}
        }

        public string ImageDescription
        {
            get{ return _imagedescription;}
            set{ _imagedescription=value;}
        }

        public string OSProductName
        {
            get{ return _osproductname;}
            set{ _osproductname=value;}
        }

        public int OSMajorVersion
        {
            get{ return _osmajorversion;}
            set{ _osmajorversion=value;}
        }

        public int OSMinorVersion
        {
            get{ return _osminorversion;}
            set{ _osminorversion=value;}
        }

        public int OSBuildNumber
        {
            get{ return _osbuildnumber;}
            set{ _osbuildnumber=value;}
        }

        public string OSCSDVersion
        {
            get{ return _oscsdversion;}
            set{ _oscsdversion=value;}
        }

        public bool IsSystem
        {
            get{ return _issystem;}
            set{ _issystem=value;}
        }

        /// <summary>
        /// A string separate from the int Imageid; nothing here keeps the two in step.
        /// </summary>
        public string Identifier
        {
            get{ return _identifier;}
            set{ _identifier=value;}
        }
        #endregion " End Public Properties "
    }
}
