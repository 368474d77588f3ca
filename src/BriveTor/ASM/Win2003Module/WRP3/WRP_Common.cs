using BriveTor.ASM.Win2008R2.WRP8R2;

namespace BriveTor.ASM.Win2003Module.WRP3
{
	/// <summary>
	/// The fixes of the Windows Resource Protection rules: those of the Server 2008 R2 module, which serve for Windows Server 2003.
	/// </summary>
	public class WRP_Common : W2K8R2_WRP_Common
	{
	}
}
