/*
 * Flat search result: a success flag, an error text and the matched items as a list.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class AssaySearchResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public List<AssayItem> Items { get; set; }
    }
}
