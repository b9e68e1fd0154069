namespace Melbenor.Web.Common.AuthClient
{
    public class RecoveryRequestDto
    {
        /// <summary>
        /// The page that the reset link opens; the server adds the recoveryId query.
        /// </summary>
        public Uri Uri { get; set; }
    }
}
