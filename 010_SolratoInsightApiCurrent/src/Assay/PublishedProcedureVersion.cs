/*
 * One version of a published procedure, carrying its number, texts, creator, creation and
 * effective timestamps, and publish status.
 */
using System;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class PublishedProcedureVersion
    {
        public PublishedProcedureInformation ProcedureInfo { get; set; }
        public int VersionNumber { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// User here is this namespace's User class, holding Identity and Name.
        /// </summary>
        public User CreatedBy { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset EffectiveDate { get; set; }
        public PublishStatus Status { get; set; }
    }
}
