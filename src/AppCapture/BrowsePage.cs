/*
 * Wraps a BrowseControl as a wizard page. The label shows the constructor text, and the browse
 * button fills the path box from a file dialog. Path reads that box back, and the page allows Next
 * and Finish but not Previous.
 */
using System;
using System.Windows.Forms;

namespace AppCapture
{
	class BrowsePage : IWizardPage
	{
        private string p;
        BrowseControl c = new BrowseControl();
		public BrowsePage(string p)
		{
            this.p = p;
			c.label1.Text = p;
            c.btnBrowse.Click += new EventHandler(btnBrowse_Click);
		}

        void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Cancelling the dialog leaves any typed path unchanged.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                c.txtPath.Text = dialog.FileName;
            }
        }

		public string Path { get { return c.txtPath.Text; } }

		public string HeaderText
		{
			get { return "Application capture wizard"; }
		}

		public System.Windows.Forms.Control PageControl
		{
			get { return c; }
		}

		public bool EnablePrevious
		{
			get { return false; }
		}

		public bool EnableNext
		{
			get { return true; }
		}

		public bool EnableFinish
		{
			get { return true; }
		}
	}
}
