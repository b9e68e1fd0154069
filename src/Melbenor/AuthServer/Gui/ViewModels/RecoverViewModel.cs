/*
 * Form for setting a new password; both password fields are required, and the recovery is given as
 * a Guid.
 */
using System.ComponentModel.DataAnnotations;

namespace Melbenor.AuthServer.Gui.ViewModels
{
    public class RecoverViewModel
    {
        [Required]
        public string NewPassword { get; set; }
        [Required]
        public string RepeatPassword { get; set; }
        public Guid RecoveryID { get; set; }
    }
}
