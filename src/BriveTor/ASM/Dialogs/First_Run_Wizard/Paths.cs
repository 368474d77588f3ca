/*
 * Returns a configuration page path for a data doer; the result is null for any argument.
 */
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Dialogs.First_Run_Wizard;
using System.Collections.Generic;
namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
public static class Paths
{
	public static List<WizardPageBase> GetConfigPagePath(FirstRunDataDoer dataDoer)
	{
		return null;
	}
}
}
