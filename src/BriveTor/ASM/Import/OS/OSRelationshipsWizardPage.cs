using System.Windows.Forms;
using BriveTor.ASM.EmbeddedWizard;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Sets which images the imported image is moved to or from (the OS relationships), as the OS list's Relationships view does.
    /// </summary>
    public class OSRelationshipsWizardPage : DesignableImportOSWizardPage
    {
        private DepDeltaConfigControl depDeltaConfigControl;

        public OSRelationshipsWizardPage()
        {
            depDeltaConfigControl = new DepDeltaConfigControl { Dock = DockStyle.Fill };
            Controls.Add(depDeltaConfigControl);
        }

        public override void OnShown(ImportOSData data)
        {
            // the image is loaded now: going back would not undo it
            ShowWizardButton(WizardButtonType.Previous, false);

            // When an existing image is being re-imported, its id is used. Otherwise the id of the
            // newly imported image is used.
            int imageId = data.Info.ExistingImage != null ? data.Info.ExistingImage.Imageid : data.Info.ImageId;
            // Mappings are loaded before the current image is set on the control.
            depDeltaConfigControl.LoadMappings();
            depDeltaConfigControl.SetCurrentImage(OSImageHelper.GetOSImageItemById(imageId));
        }

        public override void OnNext(ImportOSData data)
        {
            // The mapping properties below are read only after Save has run.
            depDeltaConfigControl.Save();

            data.NewOSRelationships = depDeltaConfigControl.NewMappings;
            data.ModulesAffectedByOldRelationships = OSImageHelper.GetModulesAffectedByRelationships(depDeltaConfigControl.OldMappings);
            // The task is listed only when the mappings were actually affected.
            if (depDeltaConfigControl.MappingsAffected)
            {
                data.ProcessedTaskNames.Add("Updated the OS image relationships");
            }
        }
    }
}
