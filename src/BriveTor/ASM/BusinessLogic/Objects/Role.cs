/*
 * A named role entity with a description and a System flag.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Role : DefaultEntityBase
    {
        private string _description;
        private bool _system;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Inside Role the simple name System binds to this property, so any namespace reference
        /// added here needs global::System.
        /// </summary>
        public bool System
        {
            get { return _system; }
            set { _system = value; }
        }
    }
}
