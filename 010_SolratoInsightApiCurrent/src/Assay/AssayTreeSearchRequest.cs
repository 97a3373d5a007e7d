/*
 * Wraps a flat AssaySearchRequest with two flags that shape the folder tree returned.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class AssayTreeSearchRequest
    {
        public AssaySearchRequest SearchParameters { get; set; }
        public bool GetEntireFolderStructure { get; set; }
        public bool IgnoreEmptyFolders { get; set; }
    }
}
