/*
 * Flat data record for one assay item as returned in search results, with its item kind carried as
 * text rather than as the enum.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class AssayItem
    {
        public string AssayItemTypeAsString { get; set; }
        public IList<string> Path { get; set; }
        public string Name { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public DateTimeOffset LastModifiedOn { get; set; }
        public Guid UniqueId { get; set; }
        public User CreatedBy { get; set; }
        public User ModifiedBy { get; set; }
        /// <summary>
        /// Version binds to this namespace's Version class, not System.Version, because types in
        /// the enclosing namespace win over using directives.
        /// </summary>
        public Version SavedInVersion { get; set; }
        public GxPInformation GxPInformation { get; set; }
    }
}
