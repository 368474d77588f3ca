/*
 * View model behind the template value text box: TemplateContextText is stored on a model that
 * marks it Required, and changes raise property-changed for the binding.
 */
using System.ComponentModel.DataAnnotations;
using BriveTor.ASM.Common.ViewModel;

namespace BriveTor.ASM.Modules.Controls
{
    class NewAlgorithymPage4ViewModel : ViewModelBase<NewAlgorithymPage4Model>
    {
        public NewAlgorithymPage4ViewModel()
            : base()
        {
            _model.AddValidationRule("TemplateContextText", ValidationRule);
        }

        public string TemplateContextText
        {
            get
            {
                return _model.TemplateContextText;
            }
            set
            {
                // Notification is raised only on a real change, so the control and the binding
                // setting the same text do not loop.
                if (_model.TemplateContextText != value)
                {
                    _model.TemplateContextText = value;
                    OnPropertyChanged("TemplateContextText");
                }
            }
        }

        private string ValidationRule(object instance, string memberName)
        {
            return "";
        }
    }

     public class NewAlgorithymPage4Model : ModelBase
    {
        [Required(ErrorMessage = "Please provide some text for this template")]
        public string TemplateContextText { get; set; }
    }
}
