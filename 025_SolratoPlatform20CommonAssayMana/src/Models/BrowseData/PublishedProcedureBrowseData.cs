/*
 * Browse row for a published procedure. PublishedProcedureId aliases the base Id, and the explicit
 * IBrowseDataItem.Id returns that same value, so both paths give one identity.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    public class PublishedProcedureBrowseData : BrowseDataBase, IBrowseDataItem
    {
        public Guid PublishedProcedureId
        {
            get => Id;
            set => Id = value;
        }

        Guid IBrowseDataItem.Id => PublishedProcedureId;

        public override string TypeDisplayString => "Regulated procedure";

        public int? PublishedProcedureVersion { get; set; }
        public DateTimeOffset? EffectiveDate { get; set; }
    }
}
