namespace BriveTor.ASM.Common.Interfaces
{
    /// <summary>
    /// Data of the user's profile kept between sessions.
    /// </summary>
    public interface IPersistentData
    {
        /// <summary>
        /// Ids of the processing tasks the user started and still waits for.
        /// </summary>
        Set RunningTasksInt { get; }
    }
}
