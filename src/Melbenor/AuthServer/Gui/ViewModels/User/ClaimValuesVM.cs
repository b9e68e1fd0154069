/*
 * One claim type with its values, built from each active app service for the user form.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.User
{
    public class ClaimValuesVM
    {
        public string Type { get; set; }
        public ICollection<string> Values { get; set; }
    }
}
