/*
 * Search criteria for assay items: folder path, optional date range, user, term filters and item
 * kinds.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class AssaySearchRequest
    {
        public IList<string> PathToSearch { get; set; }
        public DateTimeOffset? FromDate { get; set; }
        public DateTimeOffset? ToDate { get; set; }
        public string User { get; set; }
        public IList<SearchRequestParameter> SearchParameters { get; set; }
        /// <summary>
        /// Defaults to all four kinds enabled, so a caller only has to clear the ones to exclude.
        /// </summary>
        public AssayItemTypes ItemTypes { get; set; } = new AssayItemTypes()
        {
            Run = true,
            RunMethod = true,
            Evaluation = true,
            EvaluationMethod = true,
        };

        public AssaySearchRequest()
        {
            // Only SearchParameters starts as an empty list; PathToSearch stays null until a
            // caller sets it.
            SearchParameters = new List<SearchRequestParameter>();
        }
    }
}
