namespace Melbenor.Web.Common.AuthClient
{
    /// <summary>
    /// The body of a 400 answer: each field with its messages.
    /// </summary>
    public class ValidationProblemDetails
    {
        public IDictionary<string, string[]> Errors { get; set; }
    }
}
