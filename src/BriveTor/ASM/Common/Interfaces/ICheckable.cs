namespace BriveTor.ASM.Common.Interfaces
{
    /// <summary>
    /// A view whose rows the user marks (Ctrl+M, Ctrl+U, Space, Delete).
    /// </summary>
    public interface ICheckable
    {
        /// <summary>
        /// These act on the rows currently selected.
        /// </summary>
        void MarkSelection();

        void UnmarkSelection();

        void InvertMarked(bool fullSwitch);

        void DeleteMarked();
    }
}
