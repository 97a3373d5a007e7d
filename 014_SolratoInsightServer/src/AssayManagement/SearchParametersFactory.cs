/*
 * Converts API assay search requests into SearchParameters, collecting validation problems in an
 * ErrorBuilder instead of throwing, so a result is built even when errors are reported. The shared
 * part sets the type filter, the date range, an optional user and the search terms. The folder
 * part resolves the requested path against a FolderStructure tree and selects the ids of that
 * folder and all its subfolders, so the tree must already be completed. The tree-request overload
 * searches the whole tree when no path is given.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Assay;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.RecoverableErrors;

namespace Solrato.Insight.Server.AssayManagement
{
    internal static class SearchParametersFactory
    {
        public static ErrorsAndResult<SearchParameters> ToSearchParameters(AssaySearchRequest request, IFolderAndUserDataAccess folderAndUserDataAccess, FolderStructure folderTree)
        {
            var errorBuilder = new ErrorBuilder();
            var searchParameters = BuildCommonSearchParameters(request, folderAndUserDataAccess, errorBuilder);
            // A null or empty path leaves the folder selection unset.
            if (request.PathToSearch?.Count > 0)
            {
                // The list overload of the lookup skips the first name without comparing it, so a
                // path has as many entries as levels from the root.
                var path = folderTree.GetFolderStructure(request.PathToSearch);

                if (path == null)
                {
                    // An unknown path adds an error and leaves the folder selection unset.
                    errorBuilder.AddError("Folder not valid/not existing", Severity.Error);
                }
                else
                {
                    searchParameters.SelectedFolderIdentities = path.GetFolderAndSubFolderGuids();
                    searchParameters.IncludeSubfolders = true;
                }
            }
            return errorBuilder.Build(searchParameters);
        }

        private static SearchParameters BuildCommonSearchParameters(AssaySearchRequest request, IFolderAndUserDataAccess folderAndUserDataAccess, ErrorBuilder errorBuilder)
        {
            var searchParameters = new SearchParameters
            {
                TypeFilter = AssayItemTypesConverter.ToListOfSearchItemType(request.ItemTypes),
                GxPItemsMode = GxPItemsMode.BothNormalAndGxP,
            };

            // A reversed range adds an error, but the dates are still copied into the parameters
            // below.
            if (request.FromDate != null && request.ToDate != null)
            {
                if (request.FromDate > request.ToDate)
                {
                    errorBuilder.AddError("Negative time span, from date is later than to date", Severity.Error);
                }
            }

            // Either bound alone turns on date search, giving an open-ended range with the other
            // bound null.
            if ((request.FromDate != null) || (request.ToDate != null))
            {
                searchParameters.SearchDate = true;
                searchParameters.FromDate = request.FromDate;
                searchParameters.ToDate = request.ToDate;
            }

            if (!string.IsNullOrEmpty(request.User))
            {
                // Resolved by identity name when the text contains a backslash, otherwise by full
                // name and then identity name.
                var user = folderAndUserDataAccess.GetUser(request.User);
                if (user == null)
                {
                    errorBuilder.AddError("User doesn't exist in database", Severity.Error);
                }
                else
                {
                    searchParameters.SearchUsers = true;
                    searchParameters.SearchUsersList.Add(user);
                }
            }

            foreach (var parameter in request.SearchParameters)
            {
                var type = GetSearchParameterType(parameter.ParameterType);

                // Guid terms go into ParameterGuids; every other type goes into Parameters.
                if (type == SearchParameterType.Guid)
                {
                    AddParameter(searchParameters.ParameterGuids, parameter, type);
                }
                else
                {
                    AddParameter(searchParameters.Parameters, parameter, type);
                }
            }

            return searchParameters;
        }

        private static SearchParameterType GetSearchParameterType(ParameterType requestParameterParameterType)
        {
            switch (requestParameterParameterType)
            {
                case ParameterType.Name:
                    return SearchParameterType.Name;
                case ParameterType.Description:
                    return SearchParameterType.Description;
                case ParameterType.Ligand:
                    return SearchParameterType.Ligand;
                case ParameterType.Solution:
                    return SearchParameterType.Solution;
                case ParameterType.PublishedProcedure:
                    return SearchParameterType.PublishedProcedure;
                case ParameterType.Guid:
                    return SearchParameterType.Guid;
                case ParameterType.CustomVariableName:
                    return SearchParameterType.CustomVariableName;
                case ParameterType.CustomVariableValue:
                    return SearchParameterType.CustomVariableValue;
                default:
                    // Request types with no match map to None and are still added as terms.
                    return SearchParameterType.None;
            }
        }

        /// <summary>
        /// Null request entries are skipped. T is inferred from the target list, which separates
        /// Guid terms from the others.
        /// </summary>
        private static void AddParameter<T>(IList<SearchParameter<T>> parameters, SearchRequestParameter requestParameter, SearchParameterType type)
        {
            if (requestParameter != null)
            {
                parameters.Add(new SearchParameter<T>(requestParameter.UseOr, requestParameter.SearchTerm, type));
            }
        }

        /// <summary>
        /// The same as the assay overload, except that a missing or empty path selects every folder
        /// in the tree instead of leaving the selection unset.
        /// </summary>
        public static ErrorsAndResult<SearchParameters> ToSearchParameters(AssayTreeSearchRequest request, IFolderAndUserDataAccess folderAndUserDataAccess, FolderStructure folderTree)
        {
            var errorBuilder = new ErrorBuilder();
            var searchParameters = BuildCommonSearchParameters(request.SearchParameters, folderAndUserDataAccess, errorBuilder);

            if (request.SearchParameters.PathToSearch?.Count > 0)
            {
                var path = folderTree.GetFolderStructure(request.SearchParameters.PathToSearch);
                if (path == null)
                {
                    errorBuilder.AddError("Folder given not existing", Severity.Error);
                }
                else
                {
                    searchParameters.SelectedFolderIdentities = path.GetFolderAndSubFolderGuids();
                    searchParameters.IncludeSubfolders = true;
                }
            }
            else
            {
                // This writes to the caller's request, turning an empty path list into null.
                request.SearchParameters.PathToSearch = null;
                searchParameters.SelectedFolderIdentities = folderTree.GetFolderAndSubFolderGuids();
                searchParameters.IncludeSubfolders = true;
            }

            return errorBuilder.Build(searchParameters);
        }
    }
}
