/*
 * Declares page navigation with bool-returning Previous and Next, plus Undo.
 */
namespace BriveTor.ASM.Export
{
	public interface IWizardPage
	{
		bool Previous();
		bool Next();
		void Undo();
	}	
}
