using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.Interfaces;

namespace BriveTor.ASM
{
	/// <summary>
	/// The login dialog the facades show when the session has to be opened again (FacadeCommon.Login):
	/// the client's LoginForm, whose answers it hands on.
	/// </summary>
	class LoginFormProvider : ILoginDialog
	{
		public string UserName { get; private set; }

		public string Password { get; private set; }

		public string DatabaseIdentifier { get; private set; }

		public bool IntegratedLogin { get; private set; }

		public bool IgnoreAutoLogin { get; private set; }

		/// <summary>
		/// Shows the login form; after a failed login (ignoreAutoLogin) it asks the user instead of logging in on its own
		/// </summary>
		public void ShowDialog(bool ignoreAutoLogin)
		{
			using (LoginForm loginForm = new LoginForm(false, ignoreAutoLogin))
			{
				if (loginForm.ShowDialog() != DialogResult.OK)
				{
					// As at the start: no login, no client
					Environment.Exit(0);
				}
				// Only reached after an OK result, since any other result ends the process; until
				// the first call the strings are null and the flags false.
				UserName = loginForm.Username;
				Password = loginForm.Password;
				// Assumes the form has a site selected whenever it returns OK.
				DatabaseIdentifier = loginForm.SelectedSite.DatabaseIdentifier;
				IntegratedLogin = loginForm.IntegratedLogin;
				IgnoreAutoLogin = loginForm.IgnoreAutologin;
			}
		}
	}
}
