/*
 * Contract for the target of rule results: SetCell stores a Cell for an application id under two
 * identifiers, which SQLOnlyRule fills with the rule's parent identifier and the rule's own. The
 * other members expose SQL polling, the application id list and the current, pre and post OS
 * images.
 */
using System;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public interface IReportDataGenerator
    {
        void SetCell(Transaction tran, int appId, string identifier2, string identifier3, Cell cell);
        TimeSpan SqlExecutingCallbackPollInterval { get; }
        IdleDelegate SqlExecutingCallback { get; set; }
        string ApplicationIDs { get; set; }
        OSImageItem CurrentImage { get; }   
        OSImageItem PreImage { get; }   
        OSImageItem PostImage { get; }
    }
}
