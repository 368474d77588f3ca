/*
 * Declares action kinds for rule, group, module and image changes, plus On/Off.
 */
using System;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
	public enum ActionType
	{
		RuleOnOff,
		RuleGroupOnOff,
		ModuleOnOff,
		RAGChange,
        PreImageChange,
		ImageChange
	}

	public enum Action
	{
		On,
		Off
	}
}
