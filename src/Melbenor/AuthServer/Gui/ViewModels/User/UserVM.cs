/*
 * The form model for creating or editing a user. It holds the user's fields together with the
 * companies and claims to choose from.
 */
using System.ComponentModel.DataAnnotations;

namespace Melbenor.AuthServer.Gui.ViewModels.User
{
    public class UserVM
    {
        public string Id { get; set; }
        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }
        [Required]
        public string Email { get; set; }
        public UserCompanyVM Company { get; set; }
        /// <summary>
        /// The chosen company's id as a string; GetUserAsync presets it from Company.
        /// </summary>
        public string SelectedCompanyId { get; set; }
        public List<UserClaimVM> Claims { get; set; } = new List<UserClaimVM>();
        public string Password { get; set; }
        public string RepeatPassword { get; set; }

        public List<UserCompanyVM> AllCompanies { get; set; } = new List<UserCompanyVM>();
        /// <summary>
        /// The claim types of the active app services, each with the values it grants.
        /// </summary>
        public List<ClaimValuesVM> AllClaims { get; set; } = new List<ClaimValuesVM>();

        public IEnumerable<string> ClaimTypes => AllClaims.Select(c => c.Type).Distinct();

        /// <summary>
        /// Merges the values of every service with this claim type, without repeats; values {a, b}
        /// and {b, c} give a, b, c.
        /// </summary>
        public IEnumerable<string> ClaimValues(string type) =>
            AllClaims.Where(c => c.Type == type).SelectMany(c => c.Values).Distinct();
    }
}
