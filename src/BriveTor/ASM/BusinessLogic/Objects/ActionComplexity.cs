/*
 * A named entity with a free-text description on top of DefaultEntityBase, which is given the
 * identifier and name.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ActionComplexity : DefaultEntityBase
    {
        private String _description;

        /// <summary>
        /// Declaring the three-argument constructor removes the implicit one, so this keeps
        /// parameterless creation working.
        /// </summary>
        public ActionComplexity()
        {

        }

        public ActionComplexity(String identifier, String name, String description)
            : base(identifier, name)
        {
            _description = description;
        }

        public String Description 
        {
            get { return _description; }
            set { _description = value; }
        }

    }
}
