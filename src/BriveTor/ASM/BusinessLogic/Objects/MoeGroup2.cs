/*
 * A group record that names its parents by string in Parents rather than by numeric id. It counts
 * packages and applications and has no id of its own.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class MoeGroup2
    {
        /// <summary>
        /// Null until set, not an empty array.
        /// </summary>
        public string[] Parents {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }

        public string Domain {
            get;
            set;
        }

        public string UniqueName {
            get;
            set;
        }

        public string Type {
            get;
            set;
        }

        public int Packages {
            get;
            set;
        }

        public int Applications {
            get;
            set;
        }
    }
}
