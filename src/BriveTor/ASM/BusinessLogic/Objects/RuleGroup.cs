/*
 * An entity for a group of rules within a module. It records the module by both identifier and
 * numeric id, along with the group's own identifier, name and description, a linked identifier,
 * and Active and Fixable flags. Every property reads and writes its field directly, so the two
 * module references are never checked against each other.
 */
using System;
using System.Xml.Serialization;
using BriveTor.ASM.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    /// <summary>
    /// Defines the range of checks toolkit to use to perform the analysis
    /// </summary>
    public class RuleGroup : DefaultEntityBase
    {
        private String _module_identifier;
        /// <summary>
        /// Held apart from _module_identifier; setting one neither looks up nor changes the other.
        /// </summary>
        private Int32 _module_id;
        private String _groupidentifier;
        private String _groupname;
        private String _description;
        private String _linkedidentifier;
        private bool _fixable;

        public String ModuleIdentifier
        {
            get
            {
                return _module_identifier;
            }
            set
            {
                _module_identifier = value;
            }
        }

        public Int32 ModuleId
        {
            get
            {
                return _module_id;
            }
            set
            {
                _module_id = value;
            }
        }

        public String GroupIdentifier
        {
            get
            {
                return _groupidentifier;
            }
            set
            {
                _groupidentifier = value;
            }
        }

        public String GroupName
        {
            get { return _groupname; }
            set { _groupname = value; }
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

        public String LinkedIdentifier
        {
            get { return _linkedidentifier; }
            set { _linkedidentifier = value; }
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        /// <summary>
        /// Starts as true, so a new group is active unless Active is set to false. Fixable, by
        /// contrast, starts as false.
        /// </summary>
        private bool _active = true;

        public bool Fixable
        {
            get { return _fixable; }
            set { _fixable = value; }
        }
    }
}
