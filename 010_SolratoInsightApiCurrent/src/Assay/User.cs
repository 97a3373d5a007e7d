/*
 * A user's identity string paired with a display name.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class User
    {
        public string Identity { get; set; }
        public string Name { get; set; }
    }
}
