/*
 * Groups a named, described set of ModuleImageConfiguration entries under an optional profile id.
 * A new profile has an empty module list and a null id, and the id stays null until a caller
 * assigns one. This class carries no [Serializable] attribute, although the module objects it
 * holds do.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class ImageConfigurationProfile
    {
        #region " Member Variables "

        private string     _name;
        private string     _description;
        /// <summary>
        /// Nullable, so "no id" is represented by null rather than 0.
        /// </summary>
        private int?       _profileId;
        /// <summary>
        /// Starts as an empty list, so modules can be added at once. The two-argument constructor
        /// leaves it empty too.
        /// </summary>
        private List<ModuleImageConfiguration>  _moduleImageConfigurations   = new List<ModuleImageConfiguration>();

        #endregion " Member Variables "

        #region " Constructors "

        public ImageConfigurationProfile()
        {
        }
        public ImageConfigurationProfile(string name, string description)
        {
            _name                       = name;
            _description                = description;
        }

        #endregion " Constructors "

        #region " Public Properties "

        public int? ProfileId
        {
            get { return _profileId; }
            set { _profileId = value; }
        }

        public List<ModuleImageConfiguration> ModuleImageConfigurations
        {
            get { return _moduleImageConfigurations; }
            set { _moduleImageConfigurations = value; }
        }

        #endregion " Public Properties "

        #region " IAsmBase Members "

        /// <summary>
        /// Name and Description sit in a region named after IAsmBase, but the class declares no
        /// base interface, so they are ordinary properties.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value;}
        }

        #endregion " IAsmBase Members "
    }
}
