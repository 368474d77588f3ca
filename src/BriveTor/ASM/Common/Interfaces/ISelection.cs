namespace BriveTor.ASM.Common.Interfaces
{
    /// <summary>
    /// A view whose rows the user selects (Ctrl+A, Ctrl+D, Ctrl+I).
    /// </summary>
    public interface ISelection
    {
        void SelectAll();

        void DeselectAll();

        /// <summary>
        /// Selected rows become unselected and all others become selected.
        /// </summary>
        void InvertSelection();
    }
}
