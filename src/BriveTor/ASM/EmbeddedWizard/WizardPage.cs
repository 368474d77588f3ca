using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BriveTor.ASM.EmbeddedWizard
{
	/// <summary>
	/// Defines a page in the wizard.
	/// </summary>
    public partial class WizardPage<T> : UserControl where T : new()
	{
		/// <summary>
		/// Handles event to set wizard button properties.
		/// </summary>
		public event EventHandler<WizardButtonEventArgs> EnableButton;

		/// <summary>
		/// Handles event to set wizard button visibility.
		/// </summary>
		public event EventHandler<WizardButtonEventArgs> ShowButton;

		/// <summary>
		/// Handles event to set wizard button text.
		/// </summary>
		public event EventHandler<WizardButtonEventArgs> SetButtonText;

		/// <summary>
		/// Handles event raised when wizard should move to next page.
		/// </summary>
		public event EventHandler RequestNext;

		/// <summary>
		/// Handles event raised when wizard should go back a page.
		/// </summary>
		public event EventHandler RequestBack;

		/// <summary>
		/// Gets or sets true if this should avoid user interaction.
		/// </summary>
		public bool IsAutoStep { get; set; }

		/// <summary>
		/// Gets or sets true to avoid Wizard from automatically moving to the next step.
		/// </summary>
		public bool CancelNext { get; set; }

		/// <summary>
		/// Gets or sets true to cancel automatic movement to the previously traversed step (Back).
		/// </summary>
		public bool CancelPrevious { get; set; }

		/// <summary>
		/// Gets the action-defined custom wizard buttons for this page's interface.
		/// </summary>
		/// <returns>Null.</returns>
		public virtual Dictionary<ToolStripButton, Action<T>> GetExtraButtonActions()
		{
			// Null means the page defines no extra button actions. Callers must check for null
			// before using the result.
			return null;
		}

		/// <summary>
		/// Gets the wizard buttons associated with the page.
		/// </summary>
		/// <returns>Null.</returns>
		public virtual List<ToolStripButton> GetExtraButtons()
		{
			// Null means no extra buttons. Overrides may return a list instead.
			return null;
		}

		/// <summary>
		/// Respond to the wizard's loading of the page (fired once).
		/// </summary>
		/// <param name="data">Data passed to page.</param>
		public virtual void OnLoad(T data)
		{
		}

		/// <summary>
		/// Respond to going forward one page.
		/// </summary>
		/// <param name="data">Data passed to page.</param>
		public virtual void OnNext(T data)
		{
		}

		/// <summary>
		/// Respond to going back one page.
		/// </summary>
		/// <param name="data">Data passed to page.</param>
		public virtual void OnPrevious(T data)
		{
		}

		/// <summary>
		/// Respond to the page being shown (fired whenever request page suceeds).
		/// </summary>
		/// <param name="data">Data passed to page.</param>
		public virtual void OnShown(T data)
		{
		}

		/// <summary>
		/// Respond to finishing the wizard and traversal of the last page.
		/// </summary>
		/// <param name="data">Data passed to page.</param>
		public virtual void OnFinish(T data)
		{
		}

		/// <summary>
		/// Enables (or disables) a wizard button.
		/// </summary>
		/// <param name="type">Button type.</param>
		/// <param name="enable">True if button should be enabled.</param>
		protected void EnableWizardButton(WizardButtonType type, bool enable)
		{
			// With no subscriber the call does nothing, so a page can call these helpers before
			// any wizard is attached.
			if (EnableButton != null)
			{
				EnableButton(this, new WizardButtonEventArgs(type, enable));
			}
		}

		/// <summary>
		/// Enables (or disables) all wizard buttons.
		/// </summary>
		/// <param name="enable">True if buttons should be enable.</param>
		protected void EnableWizardButtons(bool enable)
		{
			// Walks every WizardButtonType value, so a newly added button type is covered without
			// changing this loop.
			foreach (WizardButtonType bt in Enum.GetValues(typeof(WizardButtonType)))
			{
				EnableWizardButton(bt, enable);
			}
		}

		/// <summary>
		/// Shows (or hides) a wizard button.
		/// </summary>
		/// <param name="type">Button type.</param>
		/// <param name="show">True if button should be shown.</param>
		protected void ShowWizardButton(WizardButtonType type, bool show)
		{
			if (ShowButton != null)
			{
				ShowButton(this, new WizardButtonEventArgs(type, show));
			}
		}

		/// <summary>
		/// Shows (or hides) all wizard buttons.
		/// </summary>
		/// <param name="show">True if buttons should be shown.</param>
		protected void ShowWizardButtons(bool show)
		{
			// Walks every WizardButtonType value, the same as EnableWizardButtons.
			foreach (WizardButtonType bt in Enum.GetValues(typeof(WizardButtonType)))
			{
				ShowWizardButton(bt, show);
			}
		}

		/// <summary>
		/// Sets a wizard button's text.
		/// </summary>
		/// <param name="type">Wizard button type.</param>
		/// <param name="text">Wizard button text.</param>
		protected void SetWizardButtonText(WizardButtonType type, string text)
		{
			if (SetButtonText != null)
			{
				// Uses the text form of WizardButtonEventArgs. The handler decides which button
				// receives it.
				SetButtonText(this, new WizardButtonEventArgs(type, text));
			}
		}

		/// <summary>
		/// Fires the RequestNext event.
		/// </summary>
		protected void RaiseRequestNext()
		{
			if (RequestNext != null)
			{
				// Only raises the request. Whether and how the page changes is left to the
				// subscriber.
				RequestNext(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires the RequestBack event.
		/// </summary>
		protected void RaiseRequestBack()
		{
			if (RequestBack != null)
			{
				RequestBack(this, EventArgs.Empty);
			}
		}
    }
}
