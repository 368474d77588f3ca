/*
 * A flat row of an Id with its standard RAG, custom RAG and status text.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
	public class ApplicationAnalyseResults
	{
		public int Id { get; set; }
		public int Rag { get; set; }
		public int CustomRag { get; set; }
		public string Status { get; set; }
	}
}
