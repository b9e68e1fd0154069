namespace Melbenor.Web.Common.AuthClient
{
    public class PerformPasswordRecoveryDto
    {
        public Guid RequestId { get; set; }
        public string NewPassword { get; set; }
        /// <summary>
        /// Checks the request and the password without changing it.
        /// </summary>
        public bool DryRun { get; set; }
    }
}
