using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Modules.Configuration
{
    /// <summary>
    /// This class extends a rule object with a field representing custom rag
    /// </summary>
    internal class RuleExtender
    {
        /// <summary>
        /// The wrapped rule is kept as given; CustomRAG is set only in the constructor, so both
        /// values stay fixed for the object's lifetime.
        /// </summary>
        private readonly Rule _inner_rule;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="inner_rule"></param>
        /// <param name="custom_rag"></param>
        public RuleExtender(Rule inner_rule, int custom_rag)
        {
            _inner_rule = inner_rule;
            CustomRAG = custom_rag;
        }

        /// <summary>
        /// return the base rule
        /// </summary>
        public Rule InnerRule
        {
            get { return _inner_rule; }
        }

        /// <summary>
        /// returns the custom rag override
        /// </summary>
        public int CustomRAG { get; private set; }
    }
}
