/*
 * Carries one application's id and three integer RAG values, all as public fields that default to
 * 0.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ApplicationRags
    {
        public Int32 application_id;

        public Int32 standard_rag;
        public Int32 customized_rag;
        public Int32 max_action_rag;
    }
}
