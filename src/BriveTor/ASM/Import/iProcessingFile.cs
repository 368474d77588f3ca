using BriveTor.ASM.Common;
using TaskManager.Tasks;
using System.ComponentModel;

namespace BriveTor.ASM.Import
{
	internal delegate void GroupEventHandler(object sender,GroupEventArgs e);

	/// <summary>
	/// Summary description for iProcessingFile.
	/// </summary> 
	internal interface IProcessingFile : INotifyPropertyChanged
    {
		// Methods to be implemented
		string FileFullName{ get; }

		string ExecutionProfileName {get;}

        /// <summary>
        /// Under INotifyPropertyChanged, a change to a settable member like this raises
        /// PropertyChanged so bound views update.
        /// </summary>
        bool Automatic { get; set; }

        bool SetOutputFileToInputFile  {get;set;}

        // Management
        VMExecutionProfile ExecutionProfile { get; set; }
        
        string InstallCommand { get; set; }
        
        string InstallWrkDir  {get;set;}

        string InstallDriveLetter  {get;set;}

        bool PerformProfileAutoCustomisation();
		string FileExtension {get;} // need to be able to get the file extension of this IProcessingFile
    }
}
