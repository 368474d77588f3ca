/*
 * Wraps a server action and indexes its sub-actions by identifier as AlgorithmActionDetail
 * objects, each pointing back to this action as its parent. The remaining properties pass through
 * to the server object, and RAG is converted with TrackedReportingConfiguration.ToRAG.
 */
using System;
using System.Collections.Generic;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Represents a single action within an algorithm.
    /// </summary>
    public class AlgorithmAction
    {
        private global::BriveTor.ASM.Common.WebServices.Action action;

        internal AlgorithmAction(global::BriveTor.ASM.Common.WebServices.Action action)
        {
            this.action = action;

            ActionDetailsbyIdentifier = new Dictionary<string, AlgorithmActionDetail>();
            foreach(var subaction in action.SubActions)
            {
                // Dictionary.Add throws ArgumentException if two sub-actions share an identifier,
                // so the constructor fails on duplicates.
                ActionDetailsbyIdentifier.Add(subaction.Identifier,new AlgorithmActionDetail(subaction, this));
            }
        }

        internal Dictionary<string, AlgorithmActionDetail> ActionDetailsbyIdentifier { get; private set; }


        public string Complexity { get { return action.ComplexityIdentifier; } }
        public string Description { get { return action.Description; } }
        public string Identifier { get { return action.Identifier; } }
        public string Name { get { return action.Name; } }
        public Rag RAG { get { return TrackedReportingConfiguration.ToRAG(action.RAG); } }
        public bool IsSystem { get { return action.IsSystem; } }
    }
}
