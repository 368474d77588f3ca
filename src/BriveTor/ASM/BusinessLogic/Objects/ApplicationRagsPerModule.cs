/*
 * Groups an application's RAG results by kind, with the three nullable members reading null until
 * assigned.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ApplicationRagsPerModule
    {
        public Int32 application_id;

        public ReportedApplicationRag analysis_rag;
        public ReportedApplicationRag customized_rag;
        public ReportedApplicationRag overall_rag;
        /// <summary>
        /// The ? suffix means ReportedApplicationRag, TrustLevel and Compatibility are value types,
        /// so these three can hold null.
        /// </summary>
        public ReportedApplicationRag? external_rag;
        public TrustLevel? external_trust;
        public Compatibility? journal_compatibility;

        public ReportedApplicationRag max_action_rag;
    }
}
