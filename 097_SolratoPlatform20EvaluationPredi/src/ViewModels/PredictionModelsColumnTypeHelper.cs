/*
 * Converts between grid column types and their header texts in both directions, using one fixed
 * table and the inverse built from it.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    internal static class PredictionModelsColumnTypeHelper
    {
        /// <summary>
        /// The display names must stay unique, because the inverse is built with ToDictionary,
        /// which throws on a duplicate key while the type is initialized.
        /// </summary>
        private static readonly IReadOnlyDictionary<PredictionModelsColumnType, string> ColumnTypeToDisplayNameMapping =
            new Dictionary<PredictionModelsColumnType, string>
            {
                {PredictionModelsColumnType.ModifiedDate, "Version created"},
                {PredictionModelsColumnType.Name, "Name"},
                {PredictionModelsColumnType.ModifiedBy, "Modified by"},
                {PredictionModelsColumnType.Type, "Type"},
                {PredictionModelsColumnType.CreatedDate, "Model created"},
                {PredictionModelsColumnType.CreatedBy, "Created by"},
                {PredictionModelsColumnType.Version, "Version"},
                {PredictionModelsColumnType.Action, "Action"}
            };

        private static readonly IReadOnlyDictionary<string, PredictionModelsColumnType> DisplayNameToColumnTypeMapping =
            ColumnTypeToDisplayNameMapping.ToDictionary(p => p.Value, p => p.Key);

        public static string ToDisplayName(PredictionModelsColumnType? columnType)
        {
            // A null column gives an empty string, while a type missing from the table makes the
            // indexer throw KeyNotFoundException.
            return columnType == null ? string.Empty : ColumnTypeToDisplayNameMapping[(PredictionModelsColumnType) columnType];
        }

        public static PredictionModelsColumnType? ToColumnType(string displayName)
        {
            // Null or unknown text gives null; for example, "Model created" gives CreatedDate and
            // "Created" gives null.
            return DisplayNameToColumnTypeMapping.TryGetValue(displayName ?? string.Empty, out var result) ? result : default(PredictionModelsColumnType?);
        }
        public static PredictionModelsColumnType? ToColumnType(object displayName)
        {
            // Header objects that are not strings become null through as and so yield null.
            return ToColumnType(displayName as string);
        }
    }
}
