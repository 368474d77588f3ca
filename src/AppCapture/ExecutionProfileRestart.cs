using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace AppCapture
{
    /// <summary>
    /// What the full-screen capture needs to go on after a reboot: its capture manifest and the state each command of
    /// the profile had reached. Saved before the reboot; the Startup shortcut hands the file to AppCapture again.
    /// </summary>
    public class ExecutionProfileRestart
    {
        /// <summary>
        /// Path of the capture manifest to reload after the reboot.
        /// </summary>
        public string CaptureManifestPath { get; set; }

        /// <summary>
        /// Holds the state each profile command had reached before the reboot.
        /// </summary>
        public List<Controls.TaskControl.CommandStatusEnum> CommandStates { get; set; } = new List<Controls.TaskControl.CommandStatusEnum>();

        public void Serialize(string path)
        {
            // FileMode.Create truncates any earlier restart file, so only the latest state is
            // kept.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(ExecutionProfileRestart)).Serialize(fs, this);
            }
        }

        /// <summary>
        /// Throws if the file is missing or is not XML of this type.
        /// </summary>
        public static ExecutionProfileRestart Deserialize(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return (ExecutionProfileRestart)new XmlSerializer(typeof(ExecutionProfileRestart)).Deserialize(fs);
            }
        }
    }
}
