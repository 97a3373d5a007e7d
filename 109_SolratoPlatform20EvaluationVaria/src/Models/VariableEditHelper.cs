/*
 * Classifies injections by type for the variable editor. Small predicates test the injection type,
 * and CommonDataSubInjectionIndex picks a sub-injection index per type. Read-only type lists
 * record which injection types allow each kind of variable. IsInjectWithControl and
 * IsInjectWithControlType both end in a lookup in the private InjectsWithControls list; the first
 * does so only after checking the sub index for Aba and Dual injections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public static class VariableEditHelper
    {
        /// <summary>
        /// IsInjectWithControl accepts only these two indexes for Aba. ToNamedSubInjection accepts
        /// only them for any type.
        /// </summary>
        public const int AbaPreAnalyteSubInjectionIndex = 0;
        public const int AbaAnalyteSubInjectionIndex = 1;

        /// <summary>
        /// Used only by CommonDataSubInjectionIndex; the Aba case there reuses
        /// AbaAnalyteSubInjectionIndex instead.
        /// </summary>
        private const int DualCommonSubInjectionIndex = 1;
        private const int DefaultCommonDataSubInjectionIndex = 0;

        internal static bool IsAbaInject(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return injectionTypeAndIndex.InjectionType == InjectionDataModelType.Aba;
        }

        internal static bool IsDualInject(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return injectionTypeAndIndex.InjectionType == InjectionDataModelType.Dual;
        }

        internal static bool IsSingelCycleKineticsInject(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return injectionTypeAndIndex.InjectionType == InjectionDataModelType.SingleCycleKinetics;
        }

        /// <summary>
        /// Dual gives 1, Aba gives 1 through AbaAnalyteSubInjectionIndex, and every other type
        /// gives 0, for example SingleCycleKinetics or Analyte. Dual is tested first, but one type
        /// cannot match both checks.
        /// </summary>
        internal static int CommonDataSubInjectionIndex(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return IsDualInject(injectionTypeAndIndex)
                       ? DualCommonSubInjectionIndex
                       : IsAbaInject(injectionTypeAndIndex) ? AbaAnalyteSubInjectionIndex : DefaultCommonDataSubInjectionIndex;
        }

        /// <summary>
        /// Aba is decided by sub index alone: 0 gives false and 1 gives true, even though Aba is in
        /// InjectsWithControls. Dual only has its index range-checked before it falls through to
        /// the list, so both valid indexes give true. Other types skip any index check; for
        /// example, Analyte with sub index 5 still gives true.
        /// </summary>
        internal static bool IsInjectWithControl(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            var subIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
            if (IsAbaInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel))
            {
                switch (subIndex)
                {
                    case AbaPreAnalyteSubInjectionIndex:
                        return false;
                    case AbaAnalyteSubInjectionIndex:
                        return true;
                    default:
                        throw new ArgumentException(
                            "Illegal sub injection index for ABA: " + subIndex,
                            nameof(typeAndIndexAndSubIndex));
                }
            }

            if (IsDualInject(typeAndIndexAndSubIndex.InjectionTypeAndIndexModel))
            {
                // Accepts only 0 or 1; a negative or larger index throws before the list lookup.
                if (subIndex < 0 || subIndex > 1)
                {
                    throw new ArgumentException(
                        "Illegal sub injection index for dual: " + subIndex,
                        nameof(typeAndIndexAndSubIndex));
                }
            }

            // Contains is a linear scan of at most five entries.
            return InjectsWithControls.Contains(typeAndIndexAndSubIndex.InjectionType);
        }

        /// <summary>
        /// Checks the type only and ignores any sub index. An Aba injection therefore gives true
        /// here, even where IsInjectWithControl gives false for sub index 0.
        /// </summary>
        internal static bool IsInjectWithControlType(this IInjectionModel injectionModel)
        {
            return InjectsWithControls.Contains(injectionModel.InjectionType);
        }

        /// <summary>
        /// Maps 0 to A and 1 to B using the Aba index constants, whatever the injection type. Any
        /// other value throws ArgumentOutOfRangeException carrying that value.
        /// </summary>
        internal static NamedSubInjectionType ToNamedSubInjection(this int subInjectionIndex)
        {
            switch (subInjectionIndex)
            {
                case AbaPreAnalyteSubInjectionIndex:
                    return NamedSubInjectionType.A;
                case AbaAnalyteSubInjectionIndex:
                    return NamedSubInjectionType.B;
                default:
                    throw new ArgumentOutOfRangeException(nameof(subInjectionIndex), subInjectionIndex, "Sub injection index out of range.");
            }
        }

        /// <summary>
        /// Each list is wrapped with AsReadOnly, so it can only be read through IReadOnlyList and
        /// the inner List is never exposed. This list is the only one that includes Enhancement,
        /// and it also includes Regeneration.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableSolution =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Regeneration,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual,
                InjectionDataModelType.Enhancement
            }.AsReadOnly();

        /// <summary>
        /// Capture is the only member, the same single type as in InjectsWithVariableDilution.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithMixing =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Capture
            }.AsReadOnly();

        /// <summary>
        /// Private list behind both control checks. It holds the same five types as
        /// InjectsWithVariableConcentration, InjectsWithVariableMolecularWeight and
        /// InjectsWithUserDefinedVariables, but a change here does not carry over to them.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static readonly IReadOnlyList<InjectionDataModelType> InjectsWithControls =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableConcentration =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableMolecularWeight =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableDilution =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Capture
            }.AsReadOnly();

        /// <summary>
        /// Holds the same six types as InjectsWithVariableFlowRate, which is
        /// InjectsWithVariableSolution without Enhancement.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableContactTime =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Regeneration,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();

        /// <summary>
        /// These are the control types minus Analyte, so Analyte injections are left out here even
        /// though they appear in the contact time list.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableDissociationTime =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableFlowRate =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Regeneration,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();

        /// <summary>
        /// Matches InjectsWithControls member for member; Regeneration and Enhancement are
        /// excluded.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithUserDefinedVariables =
            new List<InjectionDataModelType>
            {
                InjectionDataModelType.Analyte,
                InjectionDataModelType.Capture,
                InjectionDataModelType.SingleCycleKinetics,
                InjectionDataModelType.Aba,
                InjectionDataModelType.Dual
            }.AsReadOnly();
    }
}
