/*
 * Hosts the mapping control in a fixed dialog and passes Initialise through to it.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common.Extensions;

namespace BriveTor.ASM.Import
{
  public partial class DepDeltaMappingWindow : Form
  {
    public DepDeltaMappingWindow()
    {
      InitializeComponent();
    }

    public void Initialise()
    {
      depDeltaMapping1.Initialise();
    }

  }
}
