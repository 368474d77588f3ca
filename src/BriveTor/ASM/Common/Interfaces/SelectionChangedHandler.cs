namespace BriveTor.ASM.Common.Interfaces
{
    /// <summary>
    /// Raised by a selection view with the ids of the rows now selected.
    /// </summary>
    public delegate void SelectionChangedHandler(int[] ids);
}
