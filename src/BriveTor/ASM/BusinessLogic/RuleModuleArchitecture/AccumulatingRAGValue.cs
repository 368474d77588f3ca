/*
 * Holds a RAG value that never drops: the setter keeps the greater of the stored and assigned
 * values.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
    public class AccumulatingRAGValue
    {
        private RAG _rag;

        public AccumulatingRAGValue()
        { }

        public AccumulatingRAGValue(RAG rag)
        {
            _rag = rag;
        }

        public RAG RAG
        {
            get { return _rag; }
            set { _rag = (value > _rag) ? value : _rag; }
        }
    }
}
