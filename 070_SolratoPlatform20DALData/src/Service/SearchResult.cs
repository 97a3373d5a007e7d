using System;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Search result item
    /// </summary>
    internal class SearchResult
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Search Result Item Type
        /// </summary>
        public SearchResultItemType SearchResultItemType { get; set; }

        /// <summary>
        /// InstrumentType
        /// </summary>
        public InstrumentType? InstrumentType { get; set; }

        /// <summary>
        /// InstrumentId 
        /// </summary>
        public int? InstrumentId { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// FolderId
        /// </summary>
        public Guid FolderId { get; set; }

        /// <summary>
        /// ModifiedDate
        /// </summary>
        public DateTimeOffset? ModifiedDate { get; set; }
        /// <summary>
        /// Modified user's idnetityname
        /// </summary>
        public SolratoUser ModifiedByUser { get; set; }

        /// <summary>
        /// Created Date
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Created user's idnetityname
        /// </summary>
        public SolratoUser CreatedByUser { get; set; }

        /// <summary>
        /// SoftwareName
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// SoftwareVersion
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                return string.Format(
                        CultureInfo.InvariantCulture, 
                        "{0}.{1}.{2}.{3}", 
                        Version1, Version2, Version3, Version4);
            }
        }

        /// <summary>
        /// Version1
        /// </summary>
        public int Version1 { get; set; }

        /// <summary>
        /// Version2
        /// </summary>
        public int Version2 { get; set; }

        /// <summary>
        /// Version3
        /// </summary>
        public int Version3 { get; set; }

        /// <summary>
        /// Version4
        /// </summary>
        public int Version4 { get; set; }

        /// <summary>
        /// PublishedProcedureId
        /// </summary>
        public Guid? PublishedProcedureId { get; set; }

        /// <summary>
        /// PublishedProcedureVersion
        /// </summary>
        public int PublishedProcedureVersion { get; set; }

        /// <summary>
        /// RunState
        /// </summary>
        public RunState? RunState { get; set; }

        /// <summary>
        /// Evaluation Version number
        /// </summary>
        public int EvaluationVersionNumber { get; set; }

        /// <summary>
        /// Read only check for evaluation version
        /// </summary>
        public bool IsReadOnlyVersion { get; set; }

        /// <summary>
        /// Evaluation is gxp or generic
        /// </summary>
        public bool IsGxPEvaluation { get; set; }
        
        /// <summary>
        /// Run method template type
        /// </summary>
        public MethodTemplateType? RunMethodType { get; set; }
    }
}
