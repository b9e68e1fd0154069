/*
 * Company form model; only Name is required, and ToCreateDTO turns it into the body for both
 * create and update.
 */
using System.ComponentModel.DataAnnotations;

namespace Melbenor.AuthServer.Gui.ViewModels.Company
{
    public class CompanyVM
    {
        public Guid Id { get; set; }
        [Required]
        public string Name { get; set; }
        public string Address { get; set; }
        public bool Active { get; set; }
        public bool Private { get; set; }
    }
}
