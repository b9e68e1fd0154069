namespace Melbenor.Web.Common.AuthClient
{
    /// <summary>
    /// Thrown for any answer of the API that is not a success.
    /// </summary>
    public class ApiException : Exception
    {
        public int StatusCode { get; }

        public string Response { get; }

        public ApiException(string message, int statusCode, string response)
            : base(message)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }

    /// <summary>
    /// An unsuccessful answer whose body was read as TResult.
    /// </summary>
    public class ApiException<TResult> : ApiException
    {
        public TResult Result { get; }

        public ApiException(string message, int statusCode, string response, TResult result)
            : base(message, statusCode, response)
        {
            Result = result;
        }
    }
}
