/*
 * Answers assay searches against the database and returns either a flat list of assay items or a
 * folder tree holding them. AssayManager exposes two function invokers. Each one opens a
 * DatabaseContext, loads the folder tree and builds search parameters from the request. If any
 * parameter error is found it returns an unsuccessful response; otherwise it runs SearchReader
 * with per-kind predicates and ModifiedDate as the sort column. AssayItemFactory turns each result
 * row into an AssayItem, using AssayItemTypesConverter for the item type and GxpDataContext for
 * the regulated procedure and evaluation details. The tree search hangs items on their folders,
 * picks a root and can prune empty folders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Automation.Api;
using Solrato.Automation.Api.Plugin.Assay;
using Solrato.Automation.Framework;
using Solrato.Insight.Api.Current.Assay;
using Solrato.Insight.Server.Configuration;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.AssayManagement;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers;
using Solrato.Platform20.DAL.Entity.Models;
using SearchItemType = Solrato.Platform20.Common.AssayManagement.Business.AssayManager.SearchItemType;
using Version = Solrato.Insight.Api.Current.Assay.Version;
using PublishedProcedure = Solrato.Platform20.DAL.Entity.Models.PublishedProcedure;

namespace Solrato.Insight.Server.AssayManagement
{
    /// <summary>
    /// Converts DAL browse rows into API AssayItem objects, including version parsing, user mapping
    /// and regulated (GxP) details.
    /// </summary>
    internal static class AssayItemFactory
    {
        /// <summary>
        /// Fills four slots from the dot-separated parts. A part that fails to parse stays 0, and
        /// parts past the fourth are ignored. For example "2.1.x.7.9" gives [2,1,0,7] and "3.5"
        /// gives [3,5,0,0].
        /// </summary>
        private static Version ToAutomationApiVersion(string versionString)
        {
            var numbers = new int[4];
            var i = 0;
            foreach (var s in versionString.Split('.'))
            {
                // Parsing uses the invariant culture, so the result does not depend on the
                // server's regional settings.
                if (int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var n))
                {
                    numbers[i] = n;
                }

                // The index advances even when a part fails to parse, so each number stays in its
                // own position.
                if (++i >= 4)
                {
                    break;
                }
            }

            return new Version { VersionNumbers = numbers };
        }
        /// <summary>
        /// The user passed in must be non-null. ToAssayItem checks ModifiedByUser for null before
        /// calling this, but calls it on CreatedByUser directly.
        /// </summary>
        private static User MapUser(SolratoUser user)
        {
            return new User { Identity = user.IdentityName, Name = user.FullName };
        }

        /// <summary>
        /// folderPath is stored as given, not copied here. LastModifiedOn falls back to CreatedDate
        /// for items that have no modified date.
        /// </summary>
        public static AssayItem ToAssayItem(IBrowseDataItemDal browseDataItem, IList<string> folderPath, GxpDataContext gxpDataContext)
        {
            var item = new AssayItem()
            {
                Name = browseDataItem.Name,
                AssayItemTypeAsString = AssayItemTypesConverter.ToAssayItemType(browseDataItem).ToString(),
                CreatedOn = browseDataItem.CreatedDate,
                LastModifiedOn = browseDataItem.ModifiedDate ?? browseDataItem.CreatedDate,
                SavedInVersion = ToAutomationApiVersion(browseDataItem.SoftwareVersion),
                UniqueId = browseDataItem.Id,
                CreatedBy = MapUser(browseDataItem.CreatedByUser),
                ModifiedBy = browseDataItem.ModifiedByUser == null ? null : MapUser(browseDataItem.ModifiedByUser),
                Path = folderPath,
                GxPInformation = CreateGxPInformation(browseDataItem, gxpDataContext),
            };

            return item;
        }

        /// <summary>
        /// GxP evaluations get both a procedure version and an evaluation version with its status.
        /// Runs that carry a published procedure id get only the procedure version. Every other
        /// case returns null.
        /// </summary>
        private static GxPInformation CreateGxPInformation(IBrowseDataItemDal item, GxpDataContext gxpContext)
        {
            if (item is EvaluationBrowseDataDal evalItem)
            {
                if (evalItem.IsGxPEvaluation)
                {
                    // For a GxP evaluation both PublishedProcedureId and PublishedProcedureVersion
                    // must have values, because .Value on an empty nullable throws
                    // InvalidOperationException.
                    var info = new GxPInformation()
                    {
                        ProcedureVersion = GetProcedureInfo(evalItem.PublishedProcedureId.Value, evalItem.PublishedProcedureVersion.Value, gxpContext),
                        EvaluationVersion = new RegulatedEvaluationVersion
                        {
                            Version = evalItem.VersionNumber,
                            RegulatedEvaluationStatusAsString = gxpContext.GetStatus(evalItem).ToString(),
                        },
                    };
                    return info;
                }
                else return null;
            }
            else if (item is RunBrowseDataDal runItem)
            {
                // HasValue is the same test IsRunFromPublishedProcedure uses, so GxP details
                // appear exactly for items typed RegulatedRun.
                if (runItem.PublishedProcedureId.HasValue)
                {
                    var info = new GxPInformation()
                    {
                        ProcedureVersion = GetProcedureInfo(runItem.PublishedProcedureId.Value, runItem.PublishedProcedureVersion, gxpContext),
                        EvaluationVersion = null,
                    };
                    return info;
                }
                else return null;
            }
            return null;
        }

        /// <summary>
        /// Loads the procedure by id and then picks the published version whose number equals the
        /// requested one. The requested version must exist among PublishedVersions, because the
        /// fields of publishedVersion are read without a null check.
        /// </summary>
        private static PublishedProcedureVersion GetProcedureInfo(Guid id, int version, GxpDataContext context)
        {
            var procedure = context.GetProcedure(id);
            var publishedVersion = procedure.PublishedVersions.FirstOrDefault(v => v.VersionNumber == version);
            return new PublishedProcedureVersion()
            {
                ProcedureInfo = new PublishedProcedureInformation()
                {
                    Id = procedure.PublishedProcedureId,
                    Name = procedure.Name,
                    Path = ProcedurePath(procedure),
                },
                Comment = publishedVersion.Comment,
                Description = publishedVersion.Description,
                CreatedBy = MapUser(publishedVersion.CreatedBy),
                CreatedDate = publishedVersion.CreatedDate,
                EffectiveDate = publishedVersion.EffectiveDate,
                VersionNumber = publishedVersion.VersionNumber,
                Status = Solrato.Platform20.Evaluation.ApiDtoCreator.EnumHelper.MapByName<PublishStatus>(publishedVersion.PublishedVersionStatus),
            };
        }

        /// <summary>
        /// Builds a root-first path ending in the procedure name by walking up the parent folders.
        /// For a procedure "P" in folder "B" under folder "A", the list goes ["P"], then ["B","P"],
        /// then ["A","B","P"]. A null procedure gives null.
        /// </summary>
        private static List<string> ProcedurePath(PublishedProcedure proc)
        {
            if (proc == null)
            {
                return null;
            }
            var result = new List<string>();
            result.Add(proc.Name);
            PublishedFolder folder = proc.Folder;
            while (folder != null)
            {
                result.Insert(0, folder.Name);
                folder = folder.PublishedParentFolder;
            }
            return result;
        }
    }

    /// <summary>
    /// Maps between the API's item-type flags and the business and browse-data item kinds.
    /// </summary>
    internal static class AssayItemTypesConverter
    {
        /// <summary>
        /// Adds one search type per set flag, always in the order Run, Method, Evaluation,
        /// EvaluationMethod. When no flag is set the list is empty.
        /// </summary>
        public static IList<SearchItemType> ToListOfSearchItemType(AssayItemTypes from)
        {
            var result = new List<SearchItemType>();
            if (from.Run)
            {
                result.Add(SearchItemType.Run);
            }

            if (from.RunMethod)
            {
                result.Add(SearchItemType.Method);
            }

            if (from.Evaluation)
            {
                result.Add(SearchItemType.Evaluation);
            }

            if (from.EvaluationMethod)
            {
                result.Add(SearchItemType.EvaluationMethod);
            }

            return result;
        }

        /// <summary>
        /// A run counts as regulated exactly when it has a published procedure id. Any item that is
        /// not a run gives false.
        /// </summary>
        public static bool IsRunFromPublishedProcedure(IBrowseDataItemDal item)
        {
            if (!(item is RunBrowseDataDal runItem))
            {
                return false;
            }
            return runItem.PublishedProcedureId.HasValue;
        }

        /// <summary>
        /// Gives false for items that are not evaluations, as well as for evaluations without the
        /// GxP flag.
        /// </summary>
        public static bool IsRegulatedEvaluation(IBrowseDataItemDal item)
        {
            return (item as EvaluationBrowseDataDal)?.IsGxPEvaluation ?? false;
        }

        /// <summary>
        /// Runs and evaluations are split into regulated and plain types by the two checks above.
        /// Any browse item of another class throws ArgumentException.
        /// </summary>
        public static AssayItemType ToAssayItemType(IBrowseDataItemDal from)
        {
            switch (from)
            {
                case RunBrowseDataDal _:
                    return IsRunFromPublishedProcedure(from) ? AssayItemType.RegulatedRun : AssayItemType.Run;
                case EvaluationBrowseDataDal _:
                    return IsRegulatedEvaluation(from) ? AssayItemType.RegulatedEvaluation : AssayItemType.Evaluation;
                case RunMethodBrowseDataDal _:
                    return AssayItemType.RunMethod;
                case EvaluationMethodBrowseDataDal _:
                    return AssayItemType.EvaluationMethod;
                default:
                    throw new ArgumentException("Invalid type of assay item", nameof(from));
            }
        }
    }

    /// <summary>
    /// Implements the assay manager interface. Its two public invokers are created once in the
    /// constructor and route to the private search methods.
    /// </summary>
    public sealed class AssayManager : ISolratoAssayManager
    {
        private readonly InsightServerConfiguration _configuration;
        private readonly ILogger _logger;

        /// <summary>
        /// Each invoker pairs a fixed identifier with its handler method. Every call opens its own
        /// database context from the configured connection string.
        /// </summary>
        public AssayManager(InsightServerConfiguration configuration)
        {
            _configuration = configuration;
            SearchAssay = new FunctionInvoker<AssaySearchRequest, AssaySearchResponse>(
                (Identifier)"Assay Item Search",
                SearchForAssayItem);
            SearchAssayTree = new FunctionInvoker<AssayTreeSearchRequest, AssayTreeSearchResponse>(
                (Identifier)"Assay Tree Search",
                SearchForAssayTree);
            _logger = LogManager.Instance.GetLogger(GetType());
        }

        public IFunctionInvocator<AssaySearchRequest, AssaySearchResponse> SearchAssay { get; }
        public IFunctionInvocator<AssayTreeSearchRequest, AssayTreeSearchResponse> SearchAssayTree { get; }

        /// <summary>
        /// Returns a flat list of matching items, each carrying its full folder path and any GxP
        /// details.
        /// </summary>
        private AssaySearchResponse SearchForAssayItem(AssaySearchRequest request)
        {
            using (var db = new DatabaseContext(_configuration.DatabaseConnectionString))
            {
                // The status reader and the GxP context both live for the whole search. They are
                // disposed in reverse order (GxP context, then reader) before the database context
                // closes.
                using (new RegulatedEvaluationStatusReader(db))
                using (var gxp = new GxpDataContext(db))
                {
                    _logger.Info("Search for assay item request. " + AssaySearchRequestAsLogMessage(request));
                    var folderDataAccess = new FolderAndUserAndUserDataAccess(db);
                    var folderTree = folderDataAccess.GetFolderTree();
                    var searchParameters = SearchParametersFactory.ToSearchParameters(request, folderDataAccess, folderTree);
                    // Only Error-severity entries stop the search. Lesser entries still reach the
                    // caller through ErrorMessage on a successful response.
                    if (searchParameters.HasAnyOfSeverity(Severity.Error))
                    {
                        return new AssaySearchResponse
                        {
                            ErrorMessage = searchParameters.GetErrorText(),
                            Success = false,
                            Items = new List<AssayItem>()
                        };
                    }

                    // Builds one predicate for each item kind (run, method, evaluation, evaluation
                    // method), covering all instrument types.
                    var predicates = PredicateBuilder.MakePredicates(searchParameters, InstrumentTypeFamilies.AllInstrumentTypes);
                    var reader = new SearchReader(db);
                    var items = reader.GetSearchResults(
                        PagedListSortColumnDal.ModifiedDate,
                        true,
                        predicates.RunPredicate,
                        predicates.MethodPredicate,
                        predicates.EvalPredicate,
                        predicates.EvalMethodPredicate);

                    var result = new AssaySearchResponse
                    {
                        ErrorMessage = searchParameters.GetErrorText(),
                        Success = true,
                        Items = new List<AssayItem>()
                    };
                    foreach (var item in items)
                    {
                        // The folder is resolved from the tree loaded above, so the path reflects
                        // the folder structure read at the start of this request.
                        var folder = folderTree.GetFolderStructure(item.FolderId);
                        result.Items.Add(AssayItemFactory.ToAssayItem(item, folder.GetFullFolderPath(), gxp));
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Returns the folder tree with matching items attached to their folders, rooted either at
        /// the whole tree or at the requested path.
        /// </summary>
        private AssayTreeSearchResponse SearchForAssayTree(AssayTreeSearchRequest request)
        {
            using (var db = new DatabaseContext(_configuration.DatabaseConnectionString))
            {
                using (new RegulatedEvaluationStatusReader(db))
                using (var gxp = new GxpDataContext(db))
                {
                    _logger.Info("Search for assay tree request. " + AssayTreeSearchRequestAsLogMessage(request));
                    var folderDataAccess = new FolderAndUserAndUserDataAccess(db);
                    var folderTree = folderDataAccess.GetFolderTree();
                    var searchParameters = SearchParametersFactory.ToSearchParameters(request, folderDataAccess, folderTree);
                    if (searchParameters.HasAnyOfSeverity(Severity.Error))
                    {
                        return new AssayTreeSearchResponse
                        {
                            ErrorMessage = searchParameters.GetErrorText(),
                            Success = false,
                        };
                    }

                    var predicates = PredicateBuilder.MakePredicates(searchParameters, InstrumentTypeFamilies.AllInstrumentTypes);
                    var reader = new SearchReader(db);
                    var items = reader.GetSearchResults(
                        PagedListSortColumnDal.ModifiedDate,
                        true,
                        predicates.RunPredicate,
                        predicates.MethodPredicate,
                        predicates.EvalPredicate,
                        predicates.EvalMethodPredicate);

                    var result = new AssayTreeSearchResponse
                    {
                        ErrorMessage = searchParameters.GetErrorText(),
                        Success = true,
                    };

                    foreach (var item in items)
                    {
                        var folder = folderTree.GetFolderStructure(item.FolderId);
                        // Items are added to the nodes of the shared folderTree. The root folder
                        // chosen below therefore already contains them.
                        folder.AddAssayItem(AssayItemFactory.ToAssayItem(item, folder.GetFullFolderPath(), gxp));
                    }

                    if (request.GetEntireFolderStructure)
                    {
                        result.ResultRootFolder = folderTree.GetAssayFolder();
                    }
                    else
                    {
                        // If PathToSearch does not resolve to a folder, the whole tree is returned
                        // instead of failing.
                        var folderToSearch = folderTree.GetFolderStructure(request.SearchParameters.PathToSearch);
                        result.ResultRootFolder = folderToSearch?.GetAssayFolder() ?? folderTree.GetAssayFolder();
                    }

                    if (request.IgnoreEmptyFolders)
                    {
                        // remove empty folders
                        RemoveEmptyFolders(result.ResultRootFolder, null);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Works post-order: children are pruned before the current folder is tested, so a folder
        /// emptied by removals below it is removed in turn. For example, with A containing B
        /// containing an empty C, C is removed from B, and then B is removed from A. The root,
        /// called with a null parent, is never removed.
        /// </summary>
        private void RemoveEmptyFolders(AssayFolder checkFolder, AssayFolder parentFolder)
        {
            // The children are copied with ToList because the recursive calls remove entries from
            // checkFolder.AssayFolders during the loop.
            foreach (var assayFolder in checkFolder.AssayFolders.ToList())
            {
                this.RemoveEmptyFolders(assayFolder, checkFolder);
            }

            if (parentFolder == null)
            {
                return;
            }

            if (!checkFolder.AssayFolders.Any() && !checkFolder.AssayItems.Any())
            {
                parentFolder.AssayFolders.Remove(checkFolder);
            }
        }

        /// <summary>
        /// Appends the two tree-only flags after the common search-request text.
        /// </summary>
        private object AssayTreeSearchRequestAsLogMessage(AssayTreeSearchRequest request)
        {
            var message = string.Empty;
            message += this.AssaySearchRequestAsLogMessage(request.SearchParameters);
            message += "[GetEntireFolderStructure=" + request.GetEntireFolderStructure + "] ";
            message += "[IgnoreEmptyFolders=" + request.IgnoreEmptyFolders + "] ";
            return message;
        }

        /// <summary>
        /// Builds a bracketed one-line description of the request for logging. Path segments are
        /// each wrapped in brackets, so ["A","B"] becomes "[PathToSearch={[A] [B]}] ". ItemTypes
        /// and SearchParameters are read without null checks, so the request must carry both.
        /// </summary>
        private string AssaySearchRequestAsLogMessage(AssaySearchRequest request)
        {
            var message = string.Empty;
            if (request.PathToSearch != null)
            {
                message += "[PathToSearch={" + string.Join(" ", request.PathToSearch.Select(s => "[" + s + "]")) + "}] ";
            }

            if (!string.IsNullOrEmpty(request.User))
            {
                message += "[User=" + request.User + "] ";
            }

            message += "[ItemTypes={";
            // The item types are written in the order RunMethod, Run, EvaluationMethod,
            // Evaluation, which differs from the order used by ToListOfSearchItemType.
            if (request.ItemTypes.RunMethod)
            {
                message += "RunMethod ";
            }

            if (request.ItemTypes.Run)
            {
                message += "Run ";
            }

            if (request.ItemTypes.EvaluationMethod)
            {
                message += "EvaluationMethod ";
            }

            if (request.ItemTypes.Evaluation)
            {
                message += "Evaluation ";
            }

            message += "}] ";

            if (request.FromDate.HasValue)
            {
                // Converting the nullable date to text uses the current culture's date format.
                message += "[FromDate=" + request.FromDate.ToString() + "] ";
            }

            if (request.ToDate.HasValue)
            {
                message += "[ToDate=" + request.ToDate.ToString() + "] ";
            }

            message += "[RequestParameters={";
            foreach (var requestParameter in request.SearchParameters)
            {
                message += "[" + this.RequestParameterAsLogMessage(requestParameter) + "] ";
            }

            message += "}] ";

            return message;
        }

        /// <summary>
        /// Produces text such as "Name=abc, UseOr=True" for a single search parameter.
        /// </summary>
        private string RequestParameterAsLogMessage(SearchRequestParameter requestParameter)
        {
            return requestParameter.ParameterType.ToString() + "=" + requestParameter.SearchTerm + ", UseOr=" + requestParameter.UseOr;
        }
    }
}
