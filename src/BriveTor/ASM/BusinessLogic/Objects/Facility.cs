/*
 * An entity that adds only a free-text description, null until assigned, to DefaultEntityBase.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Facility : DefaultEntityBase
    {
        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
