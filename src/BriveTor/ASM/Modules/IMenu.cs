/*
 * Declares save-enabling and active-flag interfaces, plus module types with None at -1 and All at
 * 0.
 */
using System;

namespace BriveTor.ASM.Modules
{
	internal interface ISaveEnabled
	{
		void SaveEnabled();
	}

	internal interface IActiveFlag
	{
		Boolean ActiveFlag{get; set;}
	}

	public enum ModuleType
	{
        None = -1,
        All = 0,
		Desktop = 1,
		Web = 2,		
	}
}
