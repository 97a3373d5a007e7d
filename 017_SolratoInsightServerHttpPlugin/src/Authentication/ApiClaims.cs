/*
 * Defines the API permission claims, each with type Allow and one of three permission values.
 * Controllers use the string constants in ClaimsAuthorize attributes, and the credentials
 * validator grants the values of the Claim properties.
 */
using System.Security.Claims;

namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    public static class ApiClaims
    {
        public const string ClaimType = "Allow";
        public const string NameClaimType = "WindowsName";

        public const string AssayRead = "AssayRead";
        public const string EvalRead = "EvaluationRead";
        public const string Observe = "Observability";

        public static Claim AssayManagementRead { get; } = new Claim(ClaimType, AssayRead);
        public static Claim EvaluationRead { get; } = new Claim(ClaimType, EvalRead);
        public static Claim Observability { get; } = new Claim(ClaimType, Observe);
    }
}
