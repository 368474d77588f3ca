/*
 * Data-annotation rules for a group: a required name of at most 128 characters, and a required
 * type string.
 */
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using System.ComponentModel.DataAnnotations;

namespace BriveTor.ASM.Applications.Controls
{
    internal class CreateGroupModel : ModelBase
    {
        [Required(ErrorMessage = "Please provide a name.")]
        [StringLength(128, ErrorMessage = "The name you've specified exceeds 128 characters in length. You must provide a shorter name.")]
        public string GroupName { get; set; }
        [Required]
        public string GroupType { get; set; }
    }
}
