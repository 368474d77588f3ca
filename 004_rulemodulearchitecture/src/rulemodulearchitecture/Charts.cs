using System;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
	using BriveTor.ASM.Common;

	public class ASMChart
	{
		public ASMChart()
		{
		}
	
		public static class Configuration
		{
			public static string ChartFilePrefix
			{
				get { return Singleton<ServerConfiguration>.Instance.ChartsNewFilePrefix; }
			}
		
			public static string ChartsVirtualDirectory
			{
				get { return Singleton<ServerConfiguration>.Instance.ChartsVirtualDirectory.Replace("/","\\"); }
			}
		
			public static string ImagesVirtualDirectory
			{
				get { return Singleton<ServerConfiguration>.Instance.ChartsImagesVirtualDirectory; }
			}
			    
			public static string BaseDir
			{
				get { return Singleton<ServerConfiguration>.Instance.BaseDir; }
			}
            
		}
	}
}
