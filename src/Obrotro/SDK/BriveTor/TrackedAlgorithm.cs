/*
 * Tracked, server-backed view of a single rule: plain properties come from the rule object, and
 * its identity comes from the rule's database Id. Customizations, customized RAG and action choice
 * are looked up in the module reached through Group.Module, keyed by Identifier. Group, and that
 * group's Module, must therefore be set before those properties are read. GetTracked routes new
 * instances through the shared Tracker. Refresh does nothing, since the wrapped rule is treated as
 * fixed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor
{
    internal class TrackedAlgorithm : HasDatabaseId, ITrackable<HasDatabaseId, TrackedAlgorithm>
    {
        private global::BriveTor.ASM.Common.WebServices.Rule serverObject;

        internal TrackedAlgorithm(Server server, global::BriveTor.ASM.Common.WebServices.Rule rule) : base(server, rule.Id) 
        {
            this.serverObject = rule;
        }

        #region Parent Group

        internal int GroupId { get { return serverObject.RuleGroupID; } }
        /// <summary>
        /// Set from outside after construction and linked through GroupId. Until it is set, the
        /// module-based properties below throw a NullReferenceException.
        /// </summary>
        internal TrackedAlgorithmGroup Group { get; set; }

        #endregion

        #region Public
        public bool Enabled { get { return serverObject.Active; } }
        public string Name { get { return serverObject.Name; } }
        public string Identifier { get { return serverObject.Identifier; } }
        public string Manifestation { get { return serverObject.Manifestation; } }
        public string Remediation { get { return serverObject.Remediation; } }
        public Rag RAG { get { return TrackedReportingConfiguration.ToRAG(serverObject.RAG); } }
        #endregion


        public ReadOnlyCollection<AlgorithmCustomization> Customizations
        {
            get
            {
                List<AlgorithmCustomization> customizations;
                // An algorithm with no entry in the module's map gets an empty list, so callers
                // never see null.
                if(!Group.Module.CustomizationsByAlgorithmIdentifier.TryGetValue(this.Identifier, out customizations))
                {
                    customizations = new List<AlgorithmCustomization>();
                }
                // AsReadOnly wraps the module's own list instead of copying it, so later changes
                // to that list show through.
                return customizations.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the most severe customized RAG.
        /// If no customizations are present, the non-customized RAG will be returned
        /// </summary>
        public Ragu CustomizedRag
        {
            get
            {
                // Starts from the base RAG cast to Ragu. This value is used only when no
                // customization carries a RAG.
                Ragu returnRag = (Ragu)this.RAG;
                Ragu[] customizedRags = Customizations.Where(cust => cust.RAG != null).Select(cust => cust.RAG.Value).ToArray();

                if (customizedRags.Any())
                {
                    // The maximum is taken over the integer values of the customized RAGs only;
                    // the base RAG is left out. For example, customized values 1 and 3 give
                    // ToRAGU(3), even if the base RAG is higher.
                    returnRag = TrackedReportingConfiguration.ToRAGU(customizedRags.Select(c => (int)c).Max());
                }
                return returnRag;
            }
        }

        public ActionChoice ActionChoice
        {
            get
            {
                ActionChoice choice;
                // TryGetValue leaves choice as null when the module has no choice for this
                // identifier.
                Group.Module.ActionChoicesbyAlgorithmIdentifier.TryGetValue(Identifier, out choice);
                return choice;
            }
        }

        /// <summary>
        ///     Gets the top level action detail.
        /// </summary>
        public AlgorithmActionDetail ActionDetail
        {
            get
            {
                var actionChoice = ActionChoice;
                if (ActionChoice == null)
                {
                    return null;
                }
                // FromChoices is given a one-item sequence, and its first result is returned, or
                // null if it produces none.
                var choices = Group.Module.FromChoices(Enumerable.Repeat(actionChoice, 1));
                return choices.FirstOrDefault();
            }
        }

        public HasDatabaseId TrackingKey
        {
            // The object is its own key, so the tracker relies on HasDatabaseId equality (server
            // plus Id) to match instances.
            get { return this; }
        }

        public void Refresh(TrackedAlgorithm newData)
        {
            // we're basically immutable, so there's nothing to do
        }

        public static TrackedAlgorithm GetTracked(Server server, global::BriveTor.ASM.Common.WebServices.Rule rule)
        {
            // Builds a fresh wrapper and returns whatever the shared tracker gives back for it.
            return Tracker<HasDatabaseId, TrackedAlgorithm>.Instance.Get(new TrackedAlgorithm(server, rule));
        }

        override public void CommitModifiedProperties()
        {
            // Calling this always throws NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
