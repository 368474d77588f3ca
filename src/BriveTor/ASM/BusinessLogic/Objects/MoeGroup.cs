/*
 * A group record with a 64-bit id, parent ids, name, domain, unique name, type, installation and
 * application counts, source and instance. It also holds application groups as nested AppGroup
 * entries.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class MoeGroup
    {
        /// <summary>
        /// Pairs an application group id with a Direct flag. The parameterless constructor leaves
        /// Id at 0 and Direct false.
        /// </summary>
        public class AppGroup
        {
            public AppGroup() { }
            public AppGroup(int id, bool direct)
            {
                Id = id;
                Direct = direct;
            }

            /// <summary>
            /// AppGroup ids are int, while the group's own Id and its ParentIds are long.
            /// </summary>
            public int Id {
                get;
                set;
            }

            public bool Direct {
                get;
                set;
            }
        }

        public long Id {
            get;
            set;
        }

        /// <summary>
        /// Both arrays are null until set, not empty, so code reading ParentIds or
        /// ApplicationGroups should check for null first.
        /// </summary>
        public long[] ParentIds {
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

        public int Installations {
            get;
            set;
        }

        public int Applications {
            get;
            set;
        }

        public AppGroup[] ApplicationGroups {
            get;
            set;
        }

        public string Source {
            get;
            set;
        }

        public string Instance {
            get;
            set;
        }
    }
}
