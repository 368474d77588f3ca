/*
 * Wraps WizardPageBase in a typed form: Data is stored in the base object property and cast back
 * to T on read, so a value of another type throws on get.
 */
#region


#endregion

namespace BriveTor.ASM.Common.WizardFramework.Classes {
    public class WizardPageBase<T> : WizardPageBase {
        public new T Data {
            get { return (T) base.Data; }
            set { base.Data = value; }
        }

        public WizardPageBase() {}

        public WizardPageBase(string name, string description, string helplink, UIHelper.HelpMapping helpContext) : base(name, description, helplink, helpContext) {}
    }
}
