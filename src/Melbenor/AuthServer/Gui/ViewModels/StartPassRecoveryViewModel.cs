/*
 * Form holding the required email that starts a password recovery.
 */
using System.ComponentModel.DataAnnotations;

namespace Melbenor.AuthServer.Gui.ViewModels
{
    public class StartPassRecoveryViewModel
    {
        [Required]
        public string Email { get; set; }
    }
}
