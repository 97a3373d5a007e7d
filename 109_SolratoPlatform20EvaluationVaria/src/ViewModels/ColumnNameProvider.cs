/*
 * Turns column-type enums into the header text shown in the variable editor. Common columns map
 * one-to-one through a dictionary, while injection columns pick a name based on how the injection
 * is classified by VariableEditHelper. Dual injections add an " A" or " B" suffix to a fixed set
 * of columns, and ABA injections use names specific to the sub-injection. For single-cycle
 * kinetics, the concentration column is numbered by sub-index, and every other case falls back to
 * the plain injection column name. Every lookup uses the dictionary indexer, so an enum value
 * missing from the map it consults throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    internal static class ColumnNameProvider
    {
        /// <summary>
        /// Header text for the common columns; a value not listed here makes
        /// CommonColumnNameFromType throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<CommonColumnType, string> CommonColumnNameMap =
            new Dictionary<CommonColumnType, string>
                {
                    { CommonColumnType.Run, "Run" },
                    { CommonColumnType.Cycle, "Cycle" },
                    { CommonColumnType.Channel, "Channel" },
                    { CommonColumnType.AnalysisStepPurpose, "Analysis step purpose" },
                    { CommonColumnType.AnalysisStepName, "Analysis step name" },
                };

        private static string CommonColumnNameFromType(CommonColumnType commonColumnType)
        {
            return CommonColumnNameMap[commonColumnType];
        }

        /// <summary>
        /// Base names for injection columns, used as the fallback result and as the prefix for the
        /// dual and single-cycle kinetics names.
        /// </summary>
        private static readonly Dictionary<InjectionColumnType, string> InjectionColumnNameMap =
            new Dictionary<InjectionColumnType, string>
                {
                    { InjectionColumnType.Solution, "Solution" },
                    { InjectionColumnType.Concentration, "Concentration" },
                    { InjectionColumnType.ContactTime, "Contact time" },
                    { InjectionColumnType.DissociationTime, "Dissociation time" },
                    { InjectionColumnType.FlowRate, "Flow rate" },
                    { InjectionColumnType.MolecularWeight, "Molecular weight" },
                    { InjectionColumnType.Dilution, "Dilution" },
                    { InjectionColumnType.MixSolution, "Mix solution" },
                    { InjectionColumnType.MixFraction, "Mix fraction" },
                };

        /// <summary>
        /// Names used only when an ABA injection is read at sub-index 0; a column type absent from
        /// this map is rejected rather than falling back to the base name.
        /// </summary>
        private static readonly Dictionary<InjectionColumnType, string> AbaPreAnalyteInjectionColumnNameMap =
            new Dictionary<InjectionColumnType, string>
                {
                    { InjectionColumnType.Solution, "Flanking solution" },
                    { InjectionColumnType.ContactTime, "Pre-analyte contact time" },
                };

        /// <summary>
        /// Names used at ABA sub-index 1; unlike the pre-analyte map, a column missing here falls
        /// through to the later checks and usually ends on the base name.
        /// </summary>
        private static readonly Dictionary<InjectionColumnType, string> AbaAnalyteInjectionColumnNameMap =
            new Dictionary<InjectionColumnType, string>
                {
                    { InjectionColumnType.Solution, "Analyte solution" },
                    { InjectionColumnType.DissociationTime, "Post-analyte contact time" },
                };

        /// <summary>
        /// Only these columns get an A/B suffix on a dual injection; other columns of a dual
        /// injection go on to the ABA, kinetics and plain-name checks.
        /// </summary>
        private static readonly IReadOnlyList<InjectionColumnType> DualSeparateAandBInjectionColumns =
            new List<InjectionColumnType>
            {
                InjectionColumnType.Solution,
                InjectionColumnType.Concentration,
                InjectionColumnType.MolecularWeight,
                InjectionColumnType.ContactTime,
            }.AsReadOnly();

        private static string InjectionColumnNameFromType(InjectionColumnType injectionColumnType)
        {
            return InjectionColumnNameMap[injectionColumnType];
        }

        internal static string ColumnName(this CommonColumnType commonColumnType)
        {
            return CommonColumnNameFromType(commonColumnType);
        }

        /// <summary>
        /// The checks run in a fixed order: dual, then ABA, then single-cycle kinetics
        /// concentration, then the plain name, and the first match wins.
        /// </summary>
        internal static string ColumnName(this InjectionColumnType injectionColumnType, InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            int subIndex = typeAndIndexAndSubIndex.SubInjectionIndex;

            // Example: Concentration on a dual injection at sub-index 1 gives "Concentration" + "
            // B" = "Concentration B".
            if (VariableEditHelper.IsDualInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel)
                && DualSeparateAandBInjectionColumns.Contains(injectionColumnType))
            {
                string dualName = $"{InjectionColumnNameFromType(injectionColumnType)}{GetDualInjectionColumnNameSuffix(typeAndIndexAndSubIndex)}";
                return dualName;
            }

            if (VariableEditHelper.IsAbaInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel))
            {
                // ABA injections have exactly two sub-injections, so any index other than 0 or 1
                // is rejected.
                if (subIndex < 0 || subIndex > 1)
                {
                    throw new ArgumentException("Illegal sub injection index for ABA inject" + subIndex, nameof(typeAndIndexAndSubIndex));
                }

                if (subIndex == 0)
                {
                    if (!AbaPreAnalyteInjectionColumnNameMap.ContainsKey(injectionColumnType))
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            "The ABA injection data for column {0} may not be retrieved from the pre-analyte sub injection.", injectionColumnType));
                    }

                    return AbaPreAnalyteInjectionColumnNameMap[injectionColumnType];
                }

                // For example, Concentration at ABA sub-index 1 is not in the analyte map, so it
                // falls through and normally returns "Concentration".
                if (subIndex == 1 && AbaAnalyteInjectionColumnNameMap.ContainsKey(injectionColumnType))
                {
                    return AbaAnalyteInjectionColumnNameMap[injectionColumnType];
                }
            }

            // Sub-indexes are zero-based but the header is one-based: Concentration at sub-index 2
            // becomes "Concentration 3".
            if (VariableEditHelper.IsSingelCycleKineticsInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel)
                && injectionColumnType == InjectionColumnType.Concentration)
            {
                    string skConcentrationNumeredName = $"{InjectionColumnNameFromType(injectionColumnType)} {subIndex + 1}";
                    return skConcentrationNumeredName;
            }

            return InjectionColumnNameFromType(injectionColumnType);
        }

        /// <summary>
        /// Checks again for a dual injection and throws if it is not one; ColumnName only calls
        /// this after its own dual check, so the last throw is reached only by other callers.
        /// </summary>
        private static string GetDualInjectionColumnNameSuffix(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            if (VariableEditHelper.IsDualInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel))
            {
                int subIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
                if (subIndex < 0 || subIndex > 1)
                {
                    throw new ArgumentException("Illegal sub injection index for dual" + subIndex, nameof(typeAndIndexAndSubIndex));
                }

                // Sub-index 0 maps to " A" and 1 maps to " B"; the leading space separates the
                // suffix from the base name.
                return subIndex == 0 ? " A" : " B";
            }

            throw new ArgumentException("Must be Dual injection type.", nameof(typeAndIndexAndSubIndex));
        }

        /// <summary>
        /// These three methods expose the raw map entries directly, bypassing the injection-type
        /// logic; unlisted keys throw KeyNotFoundException.
        /// </summary>
        internal static string BareColumnNameForTest(this InjectionColumnType injectionColumnType)
        {
            return InjectionColumnNameFromType(injectionColumnType);
        }

        internal static string AbaPreAnalyteColumnNameForTest(this InjectionColumnType injectionColumnType)
        {
            return AbaPreAnalyteInjectionColumnNameMap[injectionColumnType];
        }

        internal static string AbaAnalyteColumnNameForTest(this InjectionColumnType injectionColumnType)
        {
            return AbaAnalyteInjectionColumnNameMap[injectionColumnType];
        }
    }
}
