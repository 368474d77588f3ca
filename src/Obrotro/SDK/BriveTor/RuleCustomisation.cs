/*
 * Wraps a server rule customisation. It exposes its description, the identifier of the algorithm
 * it applies to, and an optional RAG level.
 */
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.SDK.BriveTor
{
    public class AlgorithmCustomization
    {
        global::BriveTor.ASM.Common.WebServices.RuleCustomisation serverObject;
        internal AlgorithmCustomization(global::BriveTor.ASM.Common.WebServices.RuleCustomisation custom)
        {
            this.serverObject = custom;
        }

        public string Description { get { return serverObject.Description; } }
        public Ragu? RAG
        {
            get
            {
                // A customization without a RAG gives null. TrackedAlgorithm.CustomizedRag skips
                // these when it picks the most severe level.
                if(serverObject.RAG != null)
                {
                    return TrackedReportingConfiguration.ToRAGU(serverObject.RAG.Value);
                }
                return null;
            }
        }

        public string AlgorithmIdentifier { get { return serverObject.RuleIdentifier; } }
    }
}
