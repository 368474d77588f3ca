using System.Collections.Generic;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Common.Extensions
{
   /// <summary>
   ///    This class groups report item identifier with all report data related to it. It is to be used by the solution extensions.
   /// </summary>
   public class ReportItem
   {
      /// <summary>
      /// Report item name
      /// </summary>
      public string Name { get; set; }
      /// <summary>
      /// Report item identifier
      /// </summary>
      public string Identifier { get; set; }
      /// <summary>
      /// List of report data for given report item for all target paths
      /// </summary>
      public List<CoreReportData> ReportData { get; set; }

      /// <summary>
      /// Initialize a new isntance of ReportItem
      /// </summary>
      public ReportItem()
      {
         // Starts empty rather than null, so callers can add data without a null check.
         ReportData = new List<CoreReportData>();
      }
   }
}
