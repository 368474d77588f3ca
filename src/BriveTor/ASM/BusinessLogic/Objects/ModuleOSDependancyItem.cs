/*
 * Records that a module depends on an OS image. It holds the module id, name and identifier, the
 * OS family name and identifier, the image id and name, and a pre_os flag. It derives from
 * MarshalByRefObject, so in .NET remoting another application domain receives a proxy rather than
 * a copy, and it is also marked [Serializable].
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
     [Serializable]
    public class ModuleOSDependancyItem : MarshalByRefObject
    {
        #region " Private Variables "

        private int module_id;
        private string module_name;
        private string family_name;
        private string family_identifier;
        private string module_identifier;
        private int image_id;
        private string image_name;
        #endregion " Private Variables "

        #region " Public Properties "

        public int ModuleID
        {
            get{ return module_id;}
            set{ module_id = value;}
        }

        public string ModuleName
        {
            get{ return module_name;}
            set{ module_name = value;}
        }

        public string FamilyName
        {
            get{ return family_name;}
            set{ family_name = value;}
        }

        public string FamilyIdentifier
        {
            get{ return family_identifier;}
            set{ family_identifier = value;}
        }

        /// <summary>
        /// An auto-property named in lower case; false by default.
        /// </summary>
        public bool pre_os
        {
            get;
            set;
        }

        public string ModuleIdentifier
        {
            get{ return module_identifier;}
            set{ module_identifier = value;}
        }
        
        public int ImageID
        {
            get{ return image_id;}
            set{ image_id = value;}
        }

        public string ImageName
        {
            get{ return image_name;}
            set{ image_name = value;}
        }
        #endregion " Public Properties "

        #region " Constructors "

        /// <summary>
        /// Empty constructor, so all ints start at 0 and all strings at null.
        /// </summary>
        public ModuleOSDependancyItem()
        {
        
        }
        #endregion " Constructors "
    }
}
