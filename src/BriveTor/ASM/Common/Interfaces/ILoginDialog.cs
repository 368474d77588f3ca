namespace BriveTor.ASM.Common.Interfaces
{
    /// <summary>
    /// The client's login dialog, as the facades show it when a session must be (re)opened.
    /// </summary>
    public interface ILoginDialog
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="ignoreAutoLogin">true after a failed login: ask the user instead of logging in on their own</param>
        void ShowDialog(bool ignoreAutoLogin);

        /// <summary>
        /// Read these after ShowDialog returns; the session is opened with them.
        /// </summary>
        string UserName { get; }

        string Password { get; }

        string DatabaseIdentifier { get; }

        bool IntegratedLogin { get; }

        bool IgnoreAutoLogin { get; }
    }
}
