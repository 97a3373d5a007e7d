/*
 * A version held as an array of integer parts, with no fixed length.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class Version
    {
        public int[] VersionNumbers { get; set; }
    }
}
