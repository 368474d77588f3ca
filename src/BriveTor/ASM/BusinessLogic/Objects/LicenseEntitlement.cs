/*
 * One licence entitlement for a module, with a usage limit, initial and current usage, a comment,
 * and start and end dates.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class LicenseEntitlement
    {
        public string Module {
            get { return _module; }
            set { _module = value; }
        }

        public int UsageLimit {
            get { return _usage_limit; }
            set { _usage_limit = value; }
        }

        public int InitialUsage {
            get { return _initial_usage; }
            set { _initial_usage = value; }
        }

        public int CurrentUsage {
            get { return _current_usage; }
            set { _current_usage = value; }
        }

        public string Comment {
            get { return _comment; }
            set { _comment = value; }
        }

        public DateTime Start {
            get { return _start; }
            set { _start = value; }
        }

        public DateTime End {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Strings start empty rather than null, and dates start at DateTime.MinValue. An unset
        /// entitlement therefore reads as blank, with both dates at the earliest possible value.
        /// </summary>
        private string _module = "";
        /// <summary>
        /// Usage numbers default to 0. Nothing in this class compares CurrentUsage with UsageLimit,
        /// or Start with End.
        /// </summary>
        private int _usage_limit;
        private int _initial_usage;
        private int _current_usage;
        private string _comment = "";
        private DateTime _start = DateTime.MinValue;
        private DateTime _end = DateTime.MinValue;
    }
}
