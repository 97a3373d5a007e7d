/*
 * Builds browse records for runs, evaluations, evaluation methods, run methods and published
 * procedures. The first four read one SearchResult row and copy its shared name, folder, date,
 * user and software fields. They store SearchResult.Id through each record's own identifier
 * property, which writes the base Id that IBrowseDataItemDal.Id returns. Runs and run methods also
 * check required nullable fields and throw when those are missing. Published procedures are built
 * from the entity instead, taking most of their values from its highest-numbered published
 * version.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    using System;
    using System.Linq;

    using Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers;
    using Solrato.Platform20.DAL.Entity.Models;

    public static class BrowseDataFactory
    {
        internal static RunBrowseDataDal CreateRunBrowseDataDal(SearchResult searchResult)
        {
            var runBrowseData = new RunBrowseDataDal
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

            // The initializer has already run, so a missing instrument type or ID throws
            // InvalidOperationException and the half-built record is dropped; both values are
            // unwrapped from nullable into the record's non-nullable InstrumentType and int.
            runBrowseData.InstrumentType = searchResult.InstrumentType ??
                                           throw new InvalidOperationException(
                       "The search result for a run must contain a instrument type value.");

            runBrowseData.InstrumentId = searchResult.InstrumentId ??
                                         throw new InvalidOperationException(
                       "The search result for a run must contain a instrument ID value.");

            runBrowseData.PublishedProcedureId = searchResult.PublishedProcedureId;
            runBrowseData.PublishedProcedureVersion = searchResult.PublishedProcedureVersion;
            // ToString on the nullable enum gives the member name when a state is present and an
            // empty string when RunState is null, so the record carries text rather than the enum.
            runBrowseData.RunState = searchResult.RunState.ToString();

            // A run with no state counts as not done; otherwise Run.RunIsDone decides.
            runBrowseData.IsDone = searchResult.RunState.HasValue ? Run.RunIsDone(searchResult.RunState.Value) : false;

            // Only the six run item types map to a RunTypeBrowseDataDal value; any other
            // SearchResultItemType throws InvalidOperationException.
            runBrowseData.RunType = searchResult.SearchResultItemType switch
            {
                SearchResultItemType.AnalysisRun => RunTypeBrowseDataDal.AnalysisRun,
                SearchResultItemType.RegulatedRun => RunTypeBrowseDataDal.RegulatedRun,
                SearchResultItemType.MaintenanceRun => RunTypeBrowseDataDal.MaintenanceRun,
                SearchResultItemType.ServiceRun => RunTypeBrowseDataDal.ServiceRun,
                SearchResultItemType.ImmobilizationRun => RunTypeBrowseDataDal.ImmobilizationRun,
                SearchResultItemType.InteractiveRun => RunTypeBrowseDataDal.InteractiveRun,
                _ => throw new InvalidOperationException("Unhandled search result item type for a run."),
            };

            return runBrowseData;
        }

        internal static EvaluationBrowseDataDal CreateEvaluationBrowseDataDal(SearchResult searchResult)
        {
            // Evaluations need no checks and everything is copied as it is. The int
            // PublishedProcedureVersion is widened to int?, so on this path it is never null, even
            // when PublishedProcedureId is null. Comment is left unset.
            var evaluationBrowseDataDal = new EvaluationBrowseDataDal()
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
                IsDraftVersion = searchResult.IsDraftVersion,
                VersionNumber = searchResult.EvaluationVersionNumber,
                IsGxPEvaluation = searchResult.IsGxPEvaluation,
                IsReadOnlyVersion = searchResult.IsReadOnlyVersion,
                PublishedProcedureId = searchResult.PublishedProcedureId,
                PublishedProcedureVersion = searchResult.PublishedProcedureVersion,
            };

            return evaluationBrowseDataDal;
        }

        internal static EvaluationMethodBrowseDataDal CreateEvaluationMethodBrowseDataDal(SearchResult searchResult)
        {
            // Only the identifier and the shared base fields are set, and nothing is checked.
            var evaluationMethodBrowseDataDal = new EvaluationMethodBrowseDataDal()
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

            return evaluationMethodBrowseDataDal;
        }

        internal static RunMethodBrowseDataDal CreateRunMethodBrowseDataDal(SearchResult searchResult)
        {
            // RunMethodType must be present because MethodTemplateType on the record is not
            // nullable. The check runs before the record is built, and the exception names
            // searchResult as the parameter and the missing property in its message.
            if (searchResult.RunMethodType == null)
            {
                throw new ArgumentNullException(nameof(searchResult), $"The required property {nameof(SearchResult.RunMethodType)} is null.");
            }

            // A missing compatibility instrument type falls back to InstrumentType.NotSupported
            // instead of throwing; State is left unset.
            var runMethodBrowseDataDal = new RunMethodBrowseDataDal()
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
                MethodTemplateType = searchResult.RunMethodType.Value,
                CompatibilityInstrumentType = searchResult.CompatibilityInstrumentType ?? InstrumentType.NotSupported,
            };

            return runMethodBrowseDataDal;
        }

        internal static PublishedProcedureBrowseDataDal CreatePublishedProcedureBrowseDataDal(
            PublishedProcedure publishedProcedure)
        {
            // Selects the version whose VersionNumber equals the largest one. With versions 1, 3
            // and 2, version 3 is returned; if two versions share the top number, the first in
            // list order wins.
            var maxVersion = publishedProcedure.PublishedVersions.FirstOrDefault(
                t => t.VersionNumber == publishedProcedure.PublishedVersions.Max(p => p.VersionNumber));

            // Created and modified data both come from the chosen version's CreatedDate and
            // CreatedBy, so the record reflects that version rather than the procedure's first
            // one. Name and FolderId come from the procedure itself. CompatibilityInstrumentType
            // is the smallest enum value among the chosen version's supported instrument types.
            var publishedProcedureBrowseData = new PublishedProcedureBrowseDataDal
            {
                PublishedProcedureId = publishedProcedure.PublishedProcedureId,
                FolderId = publishedProcedure.FolderId,
                Name = publishedProcedure.Name,
                Description = maxVersion?.Description,
                CreatedDate = maxVersion?.CreatedDate ?? default, //should not happen
                ModifiedDate = maxVersion?.CreatedDate,
                EffectiveDate = maxVersion?.EffectiveDateDisplayValue,
                CreatedByUser = maxVersion?.CreatedBy,
                ModifiedByUser = maxVersion?.CreatedBy,
                SoftwareName = maxVersion?.Version.ProductName,
                SoftwareVersion = maxVersion?.Version.SoftwareVersion,
                CompatibilityInstrumentType = maxVersion.MethodTemplateVersion.SupportedInstrumentTypes.Select(x => x.InstrumentType).Min(),
                PublishedProcedureVersion = maxVersion?.VersionNumber
            };
            return publishedProcedureBrowseData;
        }
    }
}
