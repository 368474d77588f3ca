/*
 * A named sub-action entity with its own identifier, a description, a system flag and an integer
 * cost that defaults to 0.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class SubAction : DefaultEntityBase
    {
        private String _identifier;
        private String _description;
        private bool _is_system;

        /// <summary>
        /// Needed because declaring the four-argument constructor removes the implicit
        /// parameterless one.
        /// </summary>
        public SubAction ()
        {

        }

        /// <summary>
        /// The identifier goes both to DefaultEntityBase and to this class's Identifier field.
        /// Setting Identifier later changes only this class's field.
        /// </summary>
        public SubAction(String identifier, String name, String description, bool is_system)
            : base (identifier, name)
        {
            Identifier = identifier;
            Description = description;
            IsSystem = is_system;
        }

        public String Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        public String Description
        {
            get 
            {
                return _description; 
            }
            set
            {
                _description = value;
            }
        }

        public bool IsSystem
        {
            get
            {
                return _is_system;
            }
            set
            {
                _is_system = value;
            }
        }

        public int Cost { get; set; }
    }
}
