using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Lists the OS relationships (moves from one image to another) that an image takes part in.
    /// </summary>
    public class ImageDependenciesControl : UserControl
    {
        private readonly ListBox lstRelationships;

        public ImageDependenciesControl()
        {
            lstRelationships = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            Controls.Add(lstRelationships);
        }

        public int ImageId { get; set; }

        /// <summary>
        /// False until LoadImageDependencies has run.
        /// </summary>
        public bool HasDependencies
        {
            get { return lstRelationships.Items.Count > 0; }
        }

        public void LoadImageDependencies()
        {
            // Cleared first so a repeat call, such as after ImageId changes, does not append to
            // the old entries.
            lstRelationships.Items.Clear();
            // An image counts whether it is the source or the target of a move.
            foreach (DeprecatedMappingItem mapping in PlatformFacade.GetDeprecatedOSMappings().Where(m => m.PreImageId == ImageId || m.PostImageId == ImageId))
            {
                lstRelationships.Items.Add(mapping.PreImageName + " -> " + mapping.PostImageName);
            }
        }
    }
}
