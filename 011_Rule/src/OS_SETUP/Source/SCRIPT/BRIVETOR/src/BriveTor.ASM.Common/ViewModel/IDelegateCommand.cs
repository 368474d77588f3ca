namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// A command of a view model that a CommandBinder ties to a control.
    /// </summary>
    public interface IDelegateCommand
    {
    }
}
