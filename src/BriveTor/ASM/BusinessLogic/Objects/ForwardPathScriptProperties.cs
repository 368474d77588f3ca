/*
 * Four flags saying which kinds of data a forward path script uses: groups, Moe data, triggered
 * rules and image data. All four start false. UsesGroups is an auto-property, while the other
 * three have named fields.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ForwardPathScriptProperties
    {
        private bool _usesmoedata;
        private bool _usestriggeredrules;
        private bool _usesimagedata;

        public bool UsesGroups { get; set; }

        public bool UsesMoeData {
            get { return _usesmoedata; }
            set { _usesmoedata = value; }
        }

        public bool UsesTriggeredRules {
            get { return _usestriggeredrules; }
            set { _usestriggeredrules = value; }
        }

        public bool UsesImageData
        {
            get { return _usesimagedata; }
            set { _usesimagedata = value; }
        }
    }
}
