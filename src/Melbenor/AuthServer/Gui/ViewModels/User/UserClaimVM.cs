namespace Melbenor.AuthServer.Gui.ViewModels.User
{
    public class UserClaimVM
    {
        /// <summary>
        /// Names the row on the page only; it is not sent to the server.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
