using System.ComponentModel;
using TaskManager;
using ProductInfo = TaskManager.Tasks.ASMFileSystemToMSITask.Config.ProductInfo;

namespace MSIGenerator
{
    /// <summary>
    /// A folder in the generator's list: whether it is selected, its product's name, version and manufacturer (which
    /// the user may edit), its tasks and their last status.
    /// </summary>
    public class ProcessingFile
    {
        /// <summary>
        /// One ProductInfo holds the product details, so edits made through ProductName,
        /// ProductVersion and ManufacturerName show in the object the ProductInfo property hands
        /// out.
        /// </summary>
        private readonly ProductInfo _product_info = new ProductInfo();

        public ProcessingFile(string path)
        {
            Path = path;
            Filetasks = new GuiTaskBroker.FileTasks(path);
        }

        public bool Selected { get; set; }

        public string Path { get; private set; }

        public string ProductName
        {
            get { return _product_info.ProductName; }
            set { _product_info.ProductName = value; }
        }

        public string ProductVersion
        {
            get { return _product_info.ProductVersion; }
            set { _product_info.ProductVersion = value; }
        }

        public string ManufacturerName
        {
            get { return _product_info.CompanyName; }
            set { _product_info.CompanyName = value; }
        }

        public string Status
        {
            // A file with no status yet shows an empty string rather than reading Value on null.
            get { return TaskStatus == null ? "" : TaskStatus.Value.StatusLineOne; }
        }

        /// <summary>
        /// Browsable(false) keeps these out of a grid that builds its columns from the item's
        /// properties.
        /// </summary>
        [Browsable(false)]
        public ProductInfo ProductInfo
        {
            get { return _product_info; }
        }

        [Browsable(false)]
        public GuiTaskBroker.FileTasks Filetasks { get; private set; }

        [Browsable(false)]
        public GuiTaskBroker.TaskStatus? TaskStatus { get; set; }
    }
}
