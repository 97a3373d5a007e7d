/*
 * Extension methods for the concentration unit enum. One formats a unit for display through
 * EnumFormatter; the other compares two units by their position in a fixed display order rather
 * than by enum value.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    using System;
    using Solrato.Platform20.Common.Enumerations;

    using static ConcentrationUnitDataModelType;

    public static class ConcentrationUnitDataModelTypeExtension
    {
        private static readonly ConcentrationUnitDataModelType[] ConcentrationUnitSortOrder
            = { None, nM, uM, mM, M, ng_per_ml, ug_per_ml, mg_per_ml, g_per_l, pg_per_ml, pM };

        public static string ToStringForDisplay(this ConcentrationUnitDataModelType concentrationUnitType)
        {
            return EnumFormatter.TypeToString(typeof (ConcentrationUnitDataModelType),
                                              concentrationUnitType.ToString());
        }

        /// <summary>
        /// The result is negative when x comes before y in the array above. For example, nM (index
        /// 1) against pM (index 10) gives -9. A unit missing from the array counts as index -1, so
        /// it sorts ahead of None.
        /// </summary>
        public static int CompareUnitOrder(
            this ConcentrationUnitDataModelType x, ConcentrationUnitDataModelType y)
            => Array.IndexOf(ConcentrationUnitSortOrder, x) - Array.IndexOf(ConcentrationUnitSortOrder, y);
    }
}
