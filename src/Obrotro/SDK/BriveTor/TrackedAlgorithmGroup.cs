/*
 * Tracked, server-backed view of a rule group. Plain properties come from the group object, and
 * its identity comes from the group's database Id. Algorithms starts empty and Module starts
 * unset. Both must be filled in by other code, because TrackedAlgorithm reaches its module's maps
 * through Group.Module. GetTracked passes new instances through the shared Tracker.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obrotro.SDK.BriveTor
{
    internal class TrackedAlgorithmGroup : HasDatabaseId, ITrackable<HasDatabaseId, TrackedAlgorithmGroup>
    {
        private global::BriveTor.ASM.Common.WebServices.RuleGroup serverObject;

        internal TrackedAlgorithmGroup(Server server, global::BriveTor.ASM.Common.WebServices.RuleGroup ruleGroup) : base(server, ruleGroup.Id) 
        {
            this.serverObject = ruleGroup;
            // Created empty here so the list is never null. The internal setter lets SDK code
            // replace it.
            Algorithms = new List<TrackedAlgorithm>();
        }

        #region Parent Module

        /// <summary>
        /// Links the group to its module by server Id. The Module property holds the resolved
        /// object.
        /// </summary>
        internal int ModuleId { get { return serverObject.ModuleId; } }
        #endregion

        #region Public properties

        public bool Enabled { get { return serverObject.Active; } }
        public string Name { get { return serverObject.Name; } }
        public string Identifier { get { return serverObject.Identifier; } }
        public string Description { get { return serverObject.Description; } }
        #endregion

        public HasDatabaseId TrackingKey
        {
            get { return this; }
        }

        public void Refresh(TrackedAlgorithmGroup newData)
        {
            // we're basically immutable, so there's nothing to do
        }

        /// <summary>
        /// A live, mutable list. AlgorithmGroup copies it once on first access.
        /// </summary>
        public List<TrackedAlgorithm> Algorithms { get; internal set; }

        public static TrackedAlgorithmGroup GetTracked(Server server, global::BriveTor.ASM.Common.WebServices.RuleGroup ruleGroup)
        {
            // Builds a fresh wrapper and returns whatever the shared tracker gives back for it.
            return Tracker<HasDatabaseId, TrackedAlgorithmGroup>.Instance.Get(new TrackedAlgorithmGroup(server, ruleGroup));
        }

        override public void CommitModifiedProperties()
        {
            // Calling this always throws NotImplementedException.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Must be assigned before any TrackedAlgorithm in this group reads Customizations,
        /// ActionChoice or ActionDetail.
        /// </summary>
        public TrackedReportingConfiguration Module { get; set; }
    }
}
