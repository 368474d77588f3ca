/*
 * Summarises report cells per application. CellSummaries creates one empty CellSummary for each
 * application identifier, and callers then feed cells into them. Each cell can only raise a
 * summary's RAG, because AccumulatingRAGValue keeps the greater value. AppGroupSummary also adds
 * the cell's microcell count and counts one rule trigger. AppSummary counts a group trigger only
 * when the cell's rule count field is above zero.
 */
using System.Collections;
using System.Collections.Generic;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

    public class CellSummary
    {
        private AccumulatingRAGValue _rag= new AccumulatingRAGValue();
        public RAG RAG { get { return _rag.RAG; } }

        private int _microcell_count;
        public int MicrocellCount
        {
            get { return _microcell_count; }
        }

        private int _rule_trigger_count = 0;
        public int RuleTriggerCount
        {
            get { return _rule_trigger_count; }
        }

        private int _group_trigger_count = 0;
        public int GroupTriggerCount
        {
            get { return _group_trigger_count; }
        }

        public void AppGroupSummary(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Cell cell)
        {
            _rag.RAG = cell.RAG;
            _microcell_count += cell.MicrocellCount;

            _rule_trigger_count++;
        }

        public void AppSummary(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Cell cell)
        {
            _rag.RAG = cell.RAG;
            // bump group trigger
            _group_trigger_count += ((int)cell[RuleGroup._rule_count_field] > 0) ? 1 : 0;
        }
    }

    public class CellSummaries : Dictionary<string, CellSummary>
    {
        public CellSummaries(IEnumerable<asm_application> apps)
        {
            // Dictionary.Add throws if two applications share an identifier.
            foreach (asm_application app in apps)
                Add(app.identifier, new CellSummary());
        }

        public CellSummary this[string identifier]
        {
            get
            {
                // An unknown identifier returns null here, whereas the base dictionary indexer
                // would throw.
                if (ContainsKey(identifier)) 
                    return base[identifier];
                else 
                    return null;
            }
        }
    }
}
