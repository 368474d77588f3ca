/*
 * A flat row of an Id with its RAG, the action RAG and the complexity as both text and number.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
	public class ApplicationAction
	{
		public int Id { get; set; }
		public int RAG { get; set; }
		public int ActionRAG { get; set; }
		public string ActionComplexity { get; set; }
		public int Complexity { get; set; }
	}
}
