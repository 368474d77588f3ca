/*
 * Extends RegexProcessor so that each Microcell also carries a Zones column: SetMicrocellStructure
 * declares the extra field and FillMicrocell copies the Zones property into it, reading the value
 * at the moment each cell is built. The dictionary output of Process is unchanged and has no Zones
 * entry.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Common.RuleModules
{
    public class RegexProcessorWithZones : RegexProcessor, INeedZones
    {
        public string Zones { get; set; }

        public RegexProcessorWithZones(string regExpression)
            : base(regExpression)
        { }

        public RegexProcessorWithZones(IEnumerable<string> regExpression)
            : base(regExpression)
        { }

        protected override Microcell FillMicrocell(CaptureFile captureFile, List<Capture> captures, CellFields cellFields)
        {
            Microcell micro = base.FillMicrocell(captureFile, captures, cellFields);
            micro["Zones"] = Zones;

            return micro;
        }

        protected override CellFields SetMicrocellStructure()
        {
            CellFields fields = base.SetMicrocellStructure();
            fields.Add("Zones");

            return fields;
        }
    }
}
