/*
 * Enumerates three column kinds: static, licensed and RAG.
 */
namespace BriveTor.ASM.Gui.Licensing
{	
	public enum ColType
	{
		Static,
		Licensed,
		RAG
	}
}
