/*
 * Pulls validation error text out of an API exception that carries validation problem details,
 * either as one flat list of distinct messages or as a check for one field key.
 */
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Common.Helpers
{
    public static class ValidationProblemsAnalyzer
    {
        public static List<string>? GetValidationMessages(ApiException<ValidationProblemDetails> e)
        {
            var errors = e.Result.Errors;
            if (errors is null) return null;
            // Messages from all keys are merged and duplicates dropped, so two fields reporting
            // the same text yield it once.
            return errors.Values.SelectMany(it => it).Distinct().ToList();
        }

        public static bool HasKey(ApiException<ValidationProblemDetails> e, string key)
        {
            return e.Result.Errors?.ContainsKey(key) == true;
        }
    }
}
