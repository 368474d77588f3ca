/*
 * Wizard page that takes the server URL, the server type and a website folder, and on Next checks
 * the server by fetching its database identifiers before writing them to the edited site. When the
 * parent's config settings say the local web server is used, Next starts that server on a port
 * taken from the URL, runs the query, then stops it. The ParentChanged handler loads the edited
 * site into the controls and sets UsingAWS, which Next later reads. FeatureEntryPoint hides the
 * server-type choice for client-only setups and advances on its own for evaluation or integration
 * installs.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor {

	public partial class WebsiteUrlPage : UserControl, IWizardPage, IWizardFeatureEntryPoint {
		ISiteEditorWizard _wizard;

		#region Constructors

		public WebsiteUrlPage(ISiteEditorWizard wizard) {
			_wizard = wizard;
			InitializeComponent();
		}
		#endregion

		#region IWizardPage Members

		public bool Next() {
			// Sort out the server url and get database identifiers etc
			string[] ids;
			try {

                if (this.WizardParentControl.ConfigSettings.UsingAWS)
                {
                    string port = "7199";
                    string[] urlParts = txtUrl.Text.Split(':');
                    if (urlParts.Length > 2 && urlParts[2].Length > 2)
                    {
                        port = urlParts[2];

                        if (port.EndsWith("/"))
                        {
                            port = port.Remove(port.Length - 1, 1);
                        }
                    }

                    // The local server runs only for this query; the finally stops it even if the
                    // call fails or is cancelled.
                    this.WizardParentControl.ConfigSettings.StartLanroNiaWebServer(txtWebsitePath.Text, port);
                    try
                    {
                        ids = GetDBIdentifiersWithGUI(this.ParentForm, txtUrl.Text.Trim(), true);
                    }
                    finally
                    {
                        this.WizardParentControl.ConfigSettings.StopLanroNiaWebServer();
                    }
                }
                else
                {
                    ids = GetDBIdentifiersWithGUI(this.ParentForm, txtUrl.Text.Trim(), true);
                }

			} catch (ServiceCallForm.CancelledException) {
				// A cancel leaves the page in place without showing an error.
				return false;
			} catch (Exception ex) {
				txtErrors.Visible = true;
				txtErrors.Text = "Failed to retrieve the list of available databases from the server due to error:\r\n\r\n" + ex.Message;
				return false;
			}
			// An empty list counts as a failure, so the site is not updated.
			if (ids.Length == 0) {
				txtErrors.Visible = true;
				txtErrors.Text = "No databases have been configured for that server.";
                txtErrors.Text += "Please run BriveTor Configuration Wizard on the server machine to configure the Website Databases.";
				return false;
			}

			// The site is written only after a successful query, so a failed Next leaves
			// EditedSite unchanged.
			_wizard.EditedSite.Url = txtUrl.Text.Trim();
            // Any state other than rbIIS being checked is saved as the BriveTor web server.
            _wizard.EditedSite.WebServerType = rbIIS.Checked ? ClientSite.WebServerTypeEnum.IIS : ClientSite.WebServerTypeEnum.BriveTor_Webserver;
            _wizard.EditedSite.AWSPath = txtWebsitePath.Text;
			_wizard.LastEnumeratedDatabases = ids;

			return true;
		} // public bool Next()

		public bool Previous() {
			return true;
		}

		public void Undo() {
		}

		#endregion

		/// <summary>
		/// Runs when the page gets a parent. It expects WizardParentControl to be set already,
		/// because the handler reads it without a null check.
		/// </summary>
		private void RemoteAdminPage_ParentChanged(object sender, EventArgs e) {
			// Editing a site
			txtErrors.Visible = false;
			txtUrl.Text = _wizard.EditedSite.Url;
		    rbIIS.Checked = _wizard.EditedSite.WebServerType.Equals(ClientSite.WebServerTypeEnum.IIS);
		    rbAWS.Checked = _wizard.EditedSite.WebServerType.Equals(ClientSite.WebServerTypeEnum.BriveTor_Webserver);
            this.WizardParentControl.ConfigSettings.UsingAWS = rbAWS.Checked;
            txtWebsitePath.Text = _wizard.EditedSite.AWSPath;
            // Called directly so the path fields match rbAWS even when setting Checked did not
            // change its value and raised no event.
            rbAWS_CheckedChanged(null, null);
		} // private void RemoteAdminPage_ParentChanged(...)

        private void rbAWS_CheckedChanged(object sender, EventArgs e)
        {
            lblWebsitePath.Visible = rbAWS.Checked;
            txtWebsitePath.Visible = rbAWS.Checked;
        } // rbAWS_CheckedChanged

		private static string[] GetDBIdentifiersWithGUI(Form progress_parent, string url, bool allow_cancel) {
			using (ServiceCallForm call_form = new ServiceCallForm("Retrieving databases", allow_cancel)) {
				try {
					if (!url.EndsWith("/"))
						url += "/";
					ASMConfig asm = new ASMConfig();
					asm.Url = url + "ASMConfig.asmx";
					IAsyncResult ar = asm.BeginGetDBIdentifiers(new AsyncCallback(call_form.ServiceFinished), null);
					call_form.ShowDialog(progress_parent, ar);
					// On cancel the pending call is cancelled, and the thrown exception makes Next
					// return false.
					if (allow_cancel && call_form.DialogResult == DialogResult.Cancel) {
						asm.CancelAsync(null);
						throw new ServiceCallForm.CancelledException();
					}
					return asm.EndGetDBIdentifiers(ar);
				} catch (ServiceCallForm.CancelledException) {
					throw;
				} catch (System.Web.Services.Protocols.SoapException x) {
                    // SOAP faults go to unwrap_and_throw; the following throw rethrows the
                    // original if that call returns.
                    XMLExceptionWrapper.unwrap_and_throw(x);
					throw;
				}
			}
		}

		#region IWizardFeatureEntryPoint Members

		/// <summary>
		/// Does nothing when no parent is set. A client-only setup forces IIS and hides every
		/// server-type and path control.
		/// </summary>
		public void FeatureEntryPoint() {
			if (WizardParentControl != null)
            {
                if (WizardParentControl.ConfigSettings.SelectedSetupType == ConfigSettings.SetupType.Client_Only)
                {
                    lblServerType.Visible = false;
                    rbIIS.Checked = true;
                    rbIIS.Visible = false;
                    rbAWS.Visible = false;
                    lblWebsitePath.Visible = false;
                    txtWebsitePath.Visible = false;
                }

                //Skip this screen if we are doing an evaluation install
                if (WizardParentControl.IsEvalInstall)
                {
                    // Selects the local web server before advancing, so an evaluation install
                    // saves that type. The cast needs the parent to implement IHasMoreWizardSteps.
                    this.rbAWS.Checked = true;
                    ((IHasMoreWizardSteps)WizardParentControl).TriggerNext();
                }

                //Skip this screen if we are doing an integration install
                if (WizardParentControl.ConfigSettings.SelectedConfigType == ConfigSettings.ConfigType.Integration)
                {
                    ((IHasMoreWizardSteps)WizardParentControl).TriggerNext();
                }
            } // if

		} // public void FeatureEntryPoint()

		#endregion

		#region IWizardFeatureEntryPoint Members


		public IWizardParent WizardParentControl { get; set; }

		#endregion
	}
}
