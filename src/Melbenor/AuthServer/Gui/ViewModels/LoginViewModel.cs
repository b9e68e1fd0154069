/*
 * Login form data: Email and Password are required by data annotations, and two message strings
 * are held for the form.
 */
using System.ComponentModel.DataAnnotations;

namespace Melbenor.AuthServer.Gui.ViewModels
{
    public class LoginViewModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        public string ErrorMessage { get; set; }
        public string InfoMessage { get; set; }
    }
}
