using System.Reflection;
using System.Windows.Forms;

namespace BriveTor.ASM.Dialogs
{
    /// <summary>
    /// Help - About: the product name and version of the client
    /// </summary>
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();

            // The name and version come from the assembly running this code and replace the
            // designer's placeholder label texts.
            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            lblProduct.Text = assembly.Name;
            lblVersion.Text = "Version " + assembly.Version;
            Text = "About " + assembly.Name;
        }
    }
}
