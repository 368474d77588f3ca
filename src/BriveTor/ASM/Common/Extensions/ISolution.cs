/*
 * A saved solution: an editable name and description, a read-only link to its template, a validity
 * flag, and its analysis data and integer selection scope.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.Extensions.Analysis;

namespace BriveTor.ASM.Common.Extensions
{
    public interface ISolution
    {
        string Identifier { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string TemplateId { get; }
        string TemplateName { get; }
        bool IsValid { get; }
        ISolutionTemplate SolutionTemplate { get; }
        AnalysisData GetAnalysisData();
        List<int> GetSelectionScope();
    }
}
