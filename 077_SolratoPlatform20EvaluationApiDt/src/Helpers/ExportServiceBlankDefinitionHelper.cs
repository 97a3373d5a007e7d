/*
 * Maps the evaluation model's blank-definition search scope to the API settings enum and wraps it
 * as EnumData for export. The alias below makes the short name BlankDefinitionSearchScope mean the
 * model type, so the DTO type is written out with its namespace.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using BlankDefinitionSearchScope = Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.BlankDefinitionSearchScope;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    internal class ExportServiceBlankDefinitionHelper
    {
        /// <summary>
        /// Entry point for callers. An unmapped scope throws ArgumentOutOfRangeException from
        /// MapBlankDefinitionSearchScope before ToEnumData runs.
        /// </summary>
        internal static EnumData GetBlankSearchScopeEnumData(BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            return MapBlankDefinitionSearchScope(blankDefinitionSearchScope).ToEnumData();
        }

        private static Insight.Api.Current.Evaluation.DataTransferObjects.Settings.BlankDefinitionSearchScope
            MapBlankDefinitionSearchScope(
                BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            switch (blankDefinitionSearchScope)
            {
                case BlankDefinitionSearchScope.Preceding:
                    return Insight.Api.Current.Evaluation.DataTransferObjects.Settings.BlankDefinitionSearchScope.Preceding;
                case BlankDefinitionSearchScope.Following:
                    return Insight.Api.Current.Evaluation.DataTransferObjects.Settings.BlankDefinitionSearchScope.Following;
                case BlankDefinitionSearchScope.Nearest:
                    return Insight.Api.Current.Evaluation.DataTransferObjects.Settings.BlankDefinitionSearchScope.Nearest;
                // AverageOfNearest is exported under the DTO value MedianOfNearest, while the
                // other three scopes keep the same names.
                case BlankDefinitionSearchScope.AverageOfNearest:
                    return Insight.Api.Current.Evaluation.DataTransferObjects.Settings.BlankDefinitionSearchScope.MedianOfNearest;
                default:
                    throw new ArgumentOutOfRangeException(nameof(blankDefinitionSearchScope), blankDefinitionSearchScope, null);
            }
        }
    }
}
