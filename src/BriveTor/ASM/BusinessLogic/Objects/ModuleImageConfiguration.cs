/*
 * Links one product module to the OS images it uses, a pre image and an image. It also holds a
 * picture, identifiers, an optional rule module id and a list of valid image combinations. The two
 * constructors fill these either from images passed in or with blank OSImageItem objects, and both
 * mark the module licensed. Assigning PreImage or Image later goes through CheckIfChanged, which
 * can set HasChanged. The constructors write the fields directly, so construction never sets it,
 * and once set it stays true until a caller clears it.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// This class represents one module within a profile. So for instance, a Profile*
    /// may contain three modules; Rationalisation Configuration, Build Configuration; 
    /// and Test Configuration; and each one would have his own image configuration.**
    /// This class provide for an identifier (1), and two images (2). Also potentially 
    /// navigatonal properties to other classes.
    /// 
    /// ** Note that Profile is not a defined BriveTor term, but it provides us with ability 
    /// to replicate the ACM configuration, or the same data in DesignCenter, plus more.
    /// </summary>
    [Serializable]
    public class ModuleImageConfiguration
    {
        #region " Member Variables "
        /// <summary>
        /// Null until set, which keeps it distinct from an id of 0.
        /// </summary>
        private int?            _moduleConfigurationID;
        /// <summary>
        /// Both requirement flags start false, and neither constructor sets them.
        /// </summary>
        private bool            _doesRequirePostImage;
        private bool            _doesRequirePreImage;
        /// <summary>
        /// Set only by CheckIfChanged or the HasChanged setter; nothing clears it automatically.
        /// </summary>
        private bool            _hasChangedSinceConstruction;
        private string          _productIdentifier;
        private bool            isLicensed;
        private OSImageItem     _preImage;
        private OSImageItem     _image;
        /// <summary>
        /// The array reference is stored as passed, so the caller and this object share the same
        /// bytes.
        /// </summary>
        private byte[]          _picture;
        private string          _identifier;
        private string          _moduleName;
        /// <summary>
        /// Starts as null; only the seven-argument constructor and the RuleModuleID setter change
        /// it.
        /// </summary>
        private int?            rule_module_id           = null;
        /// <summary>
        /// Starts empty and is exposed through ValidImageConfigurations.
        /// </summary>
        private List<ValidImageCombination> _validImageCombinations = new List<ValidImageCombination>();

        #endregion " Member Variables "

        #region " Constructors "

        public ModuleImageConfiguration()
        {
        }

        /// <summary>
        /// Stores each argument directly, including null images, then marks the module licensed.
        /// </summary>
        public ModuleImageConfiguration(  string    moduleIdentifier, 
                                          string    moduleName, 
                                          string    productIdentifier, 
                                          byte[]    picture, 
                                          OSImageItem preImage, 
                                          OSImageItem image, 
                                          int? rule_module_id)
        {
            _identifier                 = moduleIdentifier;
            _image                      = image;
            _preImage                   = preImage;
            _picture                    = picture;
            _productIdentifier          = productIdentifier;
            // The "this." prefix is needed because the parameter has the same name as the field.
            this.rule_module_id         = rule_module_id;
            _moduleName                 = moduleName;
            DetermineIfModuleIsLicenced(moduleIdentifier);
        }

        /// <summary>
        /// Sets isLicensed to true; the argument does not affect the result.
        /// </summary>
        private  void  DetermineIfModuleIsLicenced(string moduleName)
        {
            isLicensed              = true;
        }

        /// <summary>
        /// Leaves rule_module_id null and gives both images fresh, blank OSImageItem objects.
        /// PreImage and Image are therefore non-null after this constructor, and each has an
        /// Imageid of 0.
        /// </summary>
        public ModuleImageConfiguration(  string    moduleIdentifier, 
                                          string    moduleName, 
                                          string    productIdentifier, 
                                          byte[]    picture)
        {
            _moduleName                 = moduleName;
            _identifier                 = moduleIdentifier;
            _image                      = new OSImageItem();
            _preImage                   = new OSImageItem();
            _picture                    = picture;
            _productIdentifier          = productIdentifier;
            DetermineIfModuleIsLicenced(moduleIdentifier);
        }

        #endregion " Constructors "

        #region " Public Properties "

        public int? ModuleConfigurationID
        {
            get { return _moduleConfigurationID; }
            set { _moduleConfigurationID = value; }
        }

        public bool DoesRequirePostImage
        {
            get { return _doesRequirePostImage; }
            set { _doesRequirePostImage = value; }
        }

        public bool DoesRequirePreImage
        {
            get { return _doesRequirePreImage; }
            set { _doesRequirePreImage = value; }
        }

        public int? RuleModuleID
        {
            get { return rule_module_id; }
            set { rule_module_id = value; }
        }

        public string ProductIdentifier
        {
            get { return _productIdentifier; }
            set { _productIdentifier = value; }
        }

        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        public string ModuleName
        {
            get { return _moduleName; }
            set { _moduleName = value; }
        }

        public OSImageItem PreImage
        {
            get { return _preImage;}
            // CheckIfChanged runs against the old value before the field is overwritten. Reversing
            // the two statements would compare the new image with itself, and no change would ever
            // be flagged.
            set { CheckIfChanged(value, this._preImage); _preImage = value; }
        }

        public bool HasChanged
        {
            get { return _hasChangedSinceConstruction; }
            set { _hasChangedSinceConstruction = value; }
        }

        /// <summary>
        /// Flags a change only when both the old and the new image are non-null and Equals reports
        /// them different. OSImageItem does not override Equals, so this is a reference comparison.
        /// Assigning a different instance with identical data still sets the flag, while
        /// reassigning the same instance does not. Assigning null, or replacing a null image, never
        /// sets it. The Imageid string tests pass for any int, because an int never formats as an
        /// empty string.
        /// </summary>
        private void CheckIfChanged(OSImageItem newValue, OSImageItem oldValue)
        {
            if (newValue != null && oldValue != null)
                if (!newValue.Imageid.ToString().Equals(string.Empty))
                    if (!oldValue.Imageid.ToString().Equals(string.Empty))
                        if (!newValue.Equals(oldValue))
                            _hasChangedSinceConstruction = true;
        }

        public OSImageItem Image
        {
            get { return _image; }
            // Same order as PreImage: compare with the old image first, then store the new one.
            set {CheckIfChanged(value, this._image); _image = value; }
        }

        /// <summary>
        /// The property name differs from the field name, but both refer to the same list. The
        /// setter can replace that list or set it to null.
        /// </summary>
        public List<ValidImageCombination> ValidImageConfigurations
        {
            get{ return _validImageCombinations; }
            set{ _validImageCombinations = value; }
        }
        #endregion " Public Properties "
    }
}
