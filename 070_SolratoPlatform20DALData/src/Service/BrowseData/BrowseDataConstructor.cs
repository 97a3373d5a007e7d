/*
 * Turns search results and published procedures into flat browse-list items, one item type per
 * kind of stored object. Every item type derives from one abstract base that holds the common
 * fields and a single protected identifier. Each derived type exposes that identifier under its
 * own property name and again through an explicit interface property, so both paths read the same
 * value. The factory methods copy the shared fields first and then add the fields for their kind,
 * throwing when a value that kind needs is absent.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.BrowseData
{
    /// <summary>
    /// A common base class for all browse data DAL items.
    /// </summary>
    public abstract class BrowseDataDalBase
    {
        /// <summary>
        /// Protected base constructor to prevent anything but being inherited.
        /// </summary>
        protected BrowseDataDalBase()
        {
        }


        /// <summary>
        /// Single backing store for every derived item's identifier; each subclass's own ID
        /// property and its explicit interface Id both read and write this value.
        /// </summary>
        protected Guid Id { get; set; }

        /// <summary>
        /// Id of folder where this item is located.
        /// </summary>
        public Guid FolderId { get; set; }

        /// <summary>
        /// The name of item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description for item (user can enter this).
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Date item created.
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Date item last modified.
        /// </summary>
        public DateTimeOffset? ModifiedDate { get; set; }

        /// <summary>
        /// The user who last modified item.
        /// </summary>
        public SolratoUser ModifiedByUser { get; set; }

        /// <summary>
        /// The user who created the item.
        /// </summary>
        public SolratoUser CreatedByUser { get; set; }

        /// <summary>
        /// Product name of software in use when item created
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// Version number of software in use when item created
        /// </summary>
        public string SoftwareVersion { get; set; }
    }

    public static class BrowseDataFactory
    {
        /// <summary>
        /// Builds a run item from a search result, or throws InvalidOperationException when the
        /// instrument type, the instrument ID or a run-kind item type is missing.
        /// </summary>
        internal static RunBrowseDataDal CreateRunBrowseDataDal(SearchResult searchResult)
        {
            RunBrowseDataDal runBrowseDataDal = new RunBrowseDataDal
            {
                Name = searchResult.Name,
                Description = searchResult.Description,
                RunId = searchResult.Id,
                FolderId = searchResult.FolderId,
                CreatedDate = searchResult.CreatedDate,
                ModifiedDate = searchResult.ModifiedDate,
                CreatedByUser = searchResult.CreatedByUser,
                ModifiedByUser = searchResult.ModifiedByUser,
                SoftwareName = searchResult.SoftwareName,
                SoftwareVersion = searchResult.SoftwareVersion
            };

            // Read into a local so the null check and the later unwrap use the same value.
            var instrumentType = searchResult.InstrumentType;
            if (instrumentType == null)
            {
                throw new InvalidOperationException("The search result for a run must contain a instrument type value.");
            }

            // The null check above guarantees a value here, so GetValueOrDefault never falls back
            // to the default.
            runBrowseDataDal.InstrumentType = instrumentType.GetValueOrDefault();

            var instrumentId = searchResult.InstrumentId;
            if (instrumentId == null)
            {
                throw new InvalidOperationException("The search result for a run must contain a instrument ID value.");
            }

            // As with the instrument type, the earlier throw guarantees the unwrapped ID is the
            // real value.
            runBrowseDataDal.InstrumentId = instrumentId.GetValueOrDefault();

            runBrowseDataDal.PublishedProcedureId = searchResult.PublishedProcedureId;
            runBrowseDataDal.PublishedProcedureVersion = searchResult.PublishedProcedureVersion;
            // ToString on a nullable value with no value returns an empty string, so a missing
            // state becomes "" rather than throwing.
            runBrowseDataDal.RunState = searchResult.RunState.ToString();
            // The null test short-circuits before .Value is read, so a missing state gives IsDone
            // false instead of an exception.
            runBrowseDataDal.IsDone = searchResult.RunState != null && Run.RunIsDone(searchResult.RunState.Value);

            // Only the five run-kind item types map to a run type; any other kind, such as an
            // evaluation, falls to the default branch and throws.
            switch (searchResult.SearchResultItemType)
            {
                case SearchResultItemType.AnalysisRun:
                    runBrowseDataDal.RunType = RunTypeBrowseDataDal.AnalysisRun;
                    break;
                case SearchResultItemType.RegulatedRun:
                    runBrowseDataDal.RunType = RunTypeBrowseDataDal.RegulatedRun;
                    break;
                case SearchResultItemType.MaintenanceRun:
                    runBrowseDataDal.RunType = RunTypeBrowseDataDal.MaintenanceRun;
                    break;
                case SearchResultItemType.ServiceRun:
                    runBrowseDataDal.RunType = RunTypeBrowseDataDal.ServiceRun;
                    break;
                case SearchResultItemType.ImmobilizationRun:
                    runBrowseDataDal.RunType = RunTypeBrowseDataDal.ImmobilizationRun;
                    break;
                default:
                    throw new InvalidOperationException("Unhandled search result item type for a run.");
            }

            return runBrowseDataDal;
        }

        /// <summary>
        /// Copies the shared fields plus the evaluation's version number and the GxP and read-only
        /// flags; no values are checked, so nulls pass through as they are.
        /// </summary>
        internal static EvaluationBrowseDataDal CreateEvaluationBrowseDataDal(SearchResult searchResult)
        {
            return new EvaluationBrowseDataDal
            {
                EvaluationId = searchResult.Id,
                FolderId = searchResult.FolderId,
                Name = searchResult.Name,
                Description = searchResult.Description,
                CreatedDate = searchResult.CreatedDate,
                ModifiedDate = searchResult.ModifiedDate,
                CreatedByUser = searchResult.CreatedByUser,
                ModifiedByUser = searchResult.ModifiedByUser,
                SoftwareName = searchResult.SoftwareName,
                SoftwareVersion = searchResult.SoftwareVersion,
                VersionNumber = searchResult.EvaluationVersionNumber,
                IsGxPEvaluation = searchResult.IsGxPEvaluation,
                IsReadOnlyVersion = searchResult.IsReadOnlyVersion
            };
        }

        /// <summary>
        /// Needs nothing beyond the shared fields, so the identifier plus the common metadata make
        /// the whole item.
        /// </summary>
        internal static EvaluationMethodBrowseDataDal CreateEvaluationMethodBrowseDataDal(SearchResult searchResult)
        {
            return new EvaluationMethodBrowseDataDal
            {
                EvaluationMethodId = searchResult.Id,
                FolderId = searchResult.FolderId,
                Name = searchResult.Name,
                Description = searchResult.Description,
                CreatedDate = searchResult.CreatedDate,
                ModifiedDate = searchResult.ModifiedDate,
                CreatedByUser = searchResult.CreatedByUser,
                ModifiedByUser = searchResult.ModifiedByUser,
                SoftwareName = searchResult.SoftwareName,
                SoftwareVersion = searchResult.SoftwareVersion,
            };
        }

        /// <summary>
        /// Builds a run method item; the method template type is required and is the only value
        /// checked.
        /// </summary>
        internal static RunMethodBrowseDataDal CreateRunMethodBrowseDataDal(SearchResult searchResult)
        {
            // Checked before construction so that reading .Value in the initializer cannot throw
            // InvalidOperationException.
            if (!searchResult.RunMethodType.HasValue)
            {
                // The exception names the search result as the argument, since the missing value
                // is a property of it.
                throw new ArgumentNullException(nameof(searchResult), $"The required property {nameof(SearchResult.RunMethodType)} is null.");
            }

            return new RunMethodBrowseDataDal
            {
                RunMethodId = searchResult.Id,
                FolderId = searchResult.FolderId,
                Name = searchResult.Name,
                Description = searchResult.Description,
                CreatedDate = searchResult.CreatedDate,
                ModifiedDate = searchResult.ModifiedDate,
                CreatedByUser = searchResult.CreatedByUser,
                ModifiedByUser = searchResult.ModifiedByUser,
                SoftwareName = searchResult.SoftwareName,
                SoftwareVersion = searchResult.SoftwareVersion,
                MethodTemplateType = searchResult.RunMethodType.Value
            };
        }

        /// <summary>
        /// Describes a published procedure by its newest version: every descriptive field comes
        /// from the version with the highest version number.
        /// </summary>
        internal static PublishedProcedureBrowseDataDal CreatePublishedProcedureBrowseDataDal(PublishedProcedure publishedProcedure)
        {
            // Picks the first version whose number equals the maximum. For versions 1, 3 and 2
            // this returns version 3, and with two entries both numbered 3 the first in sequence
            // order wins. With no versions, FirstOrDefault returns null without running the
            // predicate, so no Max call is made on the empty set.
            var item = publishedProcedure.PublishedVersions.FirstOrDefault(t => t.VersionNumber == publishedProcedure.PublishedVersions.Max(p => p.VersionNumber));
            // A null item leaves every version-derived field null and CreatedDate at its default
            // value, while the identifier, folder and name still come from the procedure itself.
            return new PublishedProcedureBrowseDataDal
            {
                PublishedProcedureId = publishedProcedure.PublishedProcedureId,
                FolderId = publishedProcedure.FolderId,
                Name = publishedProcedure.Name,
                Description = item?.Description,
                CreatedDate = item?.CreatedDate ?? default,
                ModifiedDate = item?.CreatedDate, //intentional, not stored.
                EffectiveDate = item?.EffectiveDate,
                CreatedByUser = item?.CreatedBy,
                ModifiedByUser = item?.CreatedBy, //intentional, not stored.
                SoftwareName = item?.Version.ProductName,
                SoftwareVersion = item?.Version.SoftwareVersion,
                PublishedProcedureVersion = item?.VersionNumber
            };
        }
    }

    /// <summary>
    /// DAL model of a procedure from the browse data estimation scenario.
    /// </summary>
    public class PublishedProcedureBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// Explicit implementation, so this Id is reachable only through the interface and mirrors
        /// PublishedProcedureId.
        /// </summary>
        Guid IBrowseDataItemDal.Id => this.PublishedProcedureId;

        /// <summary>
        /// The ID of the procedure this object represents
        /// </summary>
        public Guid PublishedProcedureId
        {
            // Reads and writes the shared base identifier, keeping this property and the interface
            // Id in step.
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// If from a published procedure, the version number. Otherwise empty.
        /// </summary>
        public int? PublishedProcedureVersion { get; set; }

        /// <summary>
        /// A procedure effective date.
        /// </summary>
        public DateTimeOffset? EffectiveDate { get; set; }
    }

    public class EvaluationMethodBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// Interface view of the same identifier, so callers working with the interface need not
        /// know the concrete type.
        /// </summary>
        Guid IBrowseDataItemDal.Id => this.EvaluationMethodId;
        public Guid EvaluationMethodId
        {
            get => Id;
            set => Id = value;
        }
    }

    /// <summary>
    /// Carries the run method's template type, which the factory always sets, and a state that the
    /// factory here leaves null.
    /// </summary>
    public class RunMethodBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        Guid IBrowseDataItemDal.Id => this.RunMethodId;
        public Guid RunMethodId
        {
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// State of Analyte or Groups template. This gives hint for different icon to use.
        /// </summary>
        public byte? State { get; set; }

        /// <summary>
        /// Identifies type of Run Method Template. Can have value RunMethod or AnalyteGroup.
        /// </summary>
        public MethodTemplateType MethodTemplateType { get; set; }
    }

    public class EvaluationBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        Guid IBrowseDataItemDal.Id => this.EvaluationId;
        public Guid EvaluationId
        {
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// Copied from the search result's evaluation version number.
        /// </summary>
        public int VersionNumber { get; set; }
        public bool IsReadOnlyVersion { get; set; }
        public bool IsGxPEvaluation { get; set; }
        /// <summary>
        /// Never set by the factory here, so it stays null unless a caller fills it.
        /// </summary>
        public string Comment { get; set; }
    }

    /// <summary>
    /// The factory fills every field of this type and throws instead of leaving instrument data or
    /// run type unset.
    /// </summary>
    public class RunBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        Guid IBrowseDataItemDal.Id => this.RunId;
        public Guid RunId
        {
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// Always a real instrument type, because the factory refuses search results without one.
        /// </summary>
        public InstrumentType InstrumentType { get; set; }

        public int InstrumentId { get; set; }

        public Guid? PublishedProcedureId { get; set; }
        /// <summary>
        /// Set straight from the search result's published procedure version.
        /// </summary>
        public int PublishedProcedureVersion { get; set; }

        /// <summary>
        /// Holds the state as text, or an empty string when the search result had no state.
        /// </summary>
        public string RunState { get; set; }
        /// <summary>
        /// Worked out once at construction from the run state; it is not updated if RunState is
        /// changed later.
        /// </summary>
        public bool IsDone { get; set; }
        /// <summary>
        /// One of the five run types that the factory's switch accepts.
        /// </summary>
        public RunTypeBrowseDataDal RunType { get; set; }
    }
}
