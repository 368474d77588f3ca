/*
 * Holds one configuration step: an ActionType, a value, and either a delegate to run or a named
 * setting, which stays empty when a delegate is given.
 */
using System;
namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
public class ConfigAction
{
	public ActionType Type;
	public Action Action;
	public string Value;
	public string Setting = "";
	public ConfigAction(ActionType aType, Action aAction, string aValue)
	{
		this.Type = aType;
		this.Action = aAction;
		this.Value = aValue;
	}
	public ConfigAction(ActionType aType, string aValue, string aSetting)
	{
		this.Type = aType;
		this.Value = aValue;
		this.Setting = aSetting;
	}
}
}
