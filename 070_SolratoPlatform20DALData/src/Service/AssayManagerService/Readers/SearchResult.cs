/*
 * Holds one flattened search row with the fields BrowseDataFactory reads, so a single shape serves
 * runs, evaluations and both kinds of method. The factory picks out the fields that fit the row's
 * SearchResultItemType. Nullable members mark values that only some item types carry.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    using System;

    using Solrato.Platform20.DAL.Entity.Models;

    /// <summary>
    ///     DTO used to reduce number of properties retrieved from database. Only
    ///     contains properties that are used in the case of throwing exceptions.
    /// </summary>
    internal class SearchResult
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public SearchResultItemType SearchResultItemType { get; set; }

        public InstrumentType? InstrumentType { get; set; }

        public InstrumentType? CompatibilityInstrumentType { get; set; }

        public int? InstrumentId { get; set; }

        public Guid Id { get; set; }

        public Guid FolderId { get; set; }

        public DateTimeOffset? ModifiedDate { get; set; }

        public SolratoUser ModifiedByUser { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public SolratoUser CreatedByUser { get; set; }

        public string SoftwareName { get; set; }

        public string SoftwareVersion => FormattableString.Invariant($"{Version1}.{Version2}.{Version3}.{Version4}");

        public int Version1 { get; set; }

        public int Version2 { get; set; }

        public int Version3 { get; set; }

        public int Version4 { get; set; }

        public Guid? PublishedProcedureId { get; set; }

        public int PublishedProcedureVersion { get; set; }

        public RunState? RunState { get; set; }

        public int EvaluationVersionNumber { get; set; }

        public bool IsReadOnlyVersion { get; set; }

        public bool IsGxPEvaluation{ get; set; }

        public bool IsDraftVersion { get; set; }

        /// <summary>
        /// Required for run methods; CreateRunMethodBrowseDataDal throws when it is null.
        /// </summary>
        public MethodTemplateType? RunMethodType{ get; set; }
    }
}
