/*
 * A named group of policies marked as defined by BriveTor or by a user, with a description.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class PolicyGroup : DefaultEntityBase
    {
        public enum TypeEnum
        {
            BriveTorDefined,
            UserDefined
        }

        /// <summary>
        /// Defaults to BriveTorDefined, the enum's 0 member, until Type is set.
        /// </summary>
        private TypeEnum _type;
        private String _description;

        public TypeEnum Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
