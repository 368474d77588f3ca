/*
 * Describes one forward path script: id, name, description, kind, source code, user name and an
 * active flag. It derives from MarshalByRefObject, so in .NET remoting a caller in another
 * application domain gets a proxy to the instance rather than a copy.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ForwardPathItem : MarshalByRefObject
    {
        #region " Private Variables "

        /// <summary>
        /// UserDefined is the zero value, so a new item's Type starts as UserDefined.
        /// </summary>
        public enum ForwardPathType {UserDefined, Sample, SampleAction, UserDefinedAction}

        private int _id;
        private string _name;
        private string _description;
        private ForwardPathType _type;
        /// <summary>
        /// The script text is stored as given; nothing in this class compiles or checks it.
        /// </summary>
        private string _sourcecode;
        private string _username;
        /// <summary>
        /// False by default, so a new item starts inactive.
        /// </summary>
        private bool _active;

        #endregion

        #region " Public Properties "

        public int Id {
            get { return _id; }
            set { _id = value; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public string Description {
            get { return _description; }
            set { _description = value; }
        }

        public ForwardPathType Type {
            get { return _type; }
            set { _type = value; }
        }

        public string Sourcecode {
            get { return _sourcecode; }
            set { _sourcecode = value; }
        }

        public string Username {
            get { return _username; }
            set { _username = value; }
        }

        public bool Active {
            get { return _active; }
            set { _active = value; }
        }

        #endregion
    }
}
