/*
 * Declares four internal event delegates, each pairing a sender with its own args type: MST
 * selection, log file, VM state, profile update.
 */
namespace BriveTor.ASM.Import
{
	internal delegate void MSTSelectionEventHandler(object sender,MSTSelectionEventArgs e);
	internal delegate void LogFileEventHandler(object sender,LogFileEventArgs e);
	internal delegate void VMStateEventHandler(object sender,VMStateEventArgs e);	
	internal delegate void UpdateProfileEventHandler(object sender,UpdateProfileEventArgs e);
}
