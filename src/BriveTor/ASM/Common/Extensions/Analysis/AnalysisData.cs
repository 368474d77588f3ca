/*
 * Holds a list of analysis target info objects together with the Analyzed flag given at
 * construction; neither can change afterwards.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Common.Extensions.Analysis
{
   public class AnalysisData
   {
      public List<IAnalysisModuleTargetInfo> Data { get; private set; }
      public Boolean Analyzed { get; private set; }

      public AnalysisData(List<IAnalysisModuleTargetInfo> data, Boolean analyzed)
      {
         Data = data;
         Analyzed = analyzed;
      }
   }
}
