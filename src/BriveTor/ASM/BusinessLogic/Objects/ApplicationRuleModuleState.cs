/*
 * Records the ApplicationState of one application within one rule module.
 */
using System;
namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class ApplicationRuleModuleState
	{
		public int ApplicationId { get; set; }
		public int ModuleId { get; set; }
		public ApplicationState State { get; set; }
	}
}
