/*
 * A named policy entity with a description, the id of the rule it affects, a RAG value and two
 * complexity values, one for red and one for amber.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Policy : DefaultEntityBase
    {
        private String _description;
        private int _affected_rule_id;
        /// <summary>
        /// The RAG and both complexity levels are plain ints defaulting to 0, and no order between
        /// ComplexRed and ComplexAmber is enforced.
        /// </summary>
        private int _rag;
        private int _complex_red;
        private int _complex_amber;
        
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public int AffectedRuleId
        {
            get { return _affected_rule_id; }
            set { _affected_rule_id = value; }
        }

        public int Rag
        {
            get { return _rag; }
            set { _rag = value; }
        }

        public int ComplexRed
        {
            get { return _complex_red; }
            set { _complex_red = value; }
        }

        public int ComplexAmber
        {
            get { return _complex_amber; }
            set { _complex_amber = value; }
        }
    }
}
