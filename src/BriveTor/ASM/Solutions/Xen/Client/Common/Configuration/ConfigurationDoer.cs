/*
 * Fills the wizard's data-doer slot without doing any work: validation and pre-run always succeed
 * and Run does nothing. It keeps a reference to the data, and its message, state and task count
 * start at their default values.
 */
using BriveTor.ASM.Common.WizardFramework.Interfaces;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class ConfigurationDoer : IDataDoer
    {
        ConfigurationData _data;

        public ConfigurationDoer(ConfigurationData data)
        {
            _data = data;
        }

        public bool ValidateData()
        {
            return true;
        }

        public bool PreRun()
        {
            return true;
        }

        public void Run()
        {
        }

        public string Message { get; set; }
        public string MessageDetails { get; set; }
        public STATE State { get; set; }
        public int NumberOfTasks { get; private set; }
    }
}
