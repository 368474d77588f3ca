using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Import.Controls;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Utilities;
using TaskManager;
using File = System.IO.File;
using Infragistics.Win.UltraWinGrid;


namespace BriveTor.ASM.Import
{
    internal partial class ImportForm : BaseForm, ISelection, ISelfProvImport, IAnalysisContext, ICheckable
    {
    }
}
