using System;

namespace BriveTor.ASM.Common.WizardFramework.Classes
{
    //this isnt really being used, wanted to do a sort of side panel where it will listsome sort of progress
    public class UpdateEventArgs : EventArgs
    {
        /// <summary>
        /// This holds the text passed to the constructor unchanged, null included.
        /// </summary>
        public String Update;

        public UpdateEventArgs(String update)
        {
            Update = update;
        }
    }
}
