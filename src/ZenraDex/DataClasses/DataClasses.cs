using System;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using ZenraDex.Classes;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace ZenraDex.DataClasses
{
    /// <summary>
    /// Delegate for update event, used in WorkerThread
    /// </summary>
    /// <param name="sender">Object that sent the message</param>
    /// <param name="e">Update event properties</param>
    public delegate void UpdateEventHandler(Object sender, UpdateEventArgs e);
}
