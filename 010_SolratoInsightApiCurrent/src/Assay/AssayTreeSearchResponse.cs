/*
 * Tree search result whose root AssayFolder nests child folders recursively, each holding its own
 * items and path.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class AssayTreeSearchResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public AssayFolder ResultRootFolder { get; set; }
    }

    public sealed class AssayFolder
    {
        public string Name { get; set; }
        /// <summary>
        /// Generic collections are written fully qualified here because the file has no using
        /// directive.
        /// </summary>
        public System.Collections.Generic.IList<string> Path { get; set; }
        public System.Collections.Generic.List<AssayItem> AssayItems { get; set; }
        public System.Collections.Generic.List<AssayFolder> AssayFolders { get; set; }
    }
}
