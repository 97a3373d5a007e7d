/*
 * Translates between report point control types and control data model types through one fixed
 * four-entry table, read forward by key and backward by value.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    public static class ReportPointControlMap
    {
        private static readonly Dictionary<ReportPointControlType, ControlDataModelType> PurposeDictionary =
            new Dictionary<ReportPointControlType, ControlDataModelType>
            {
                { ReportPointControlType.Sample, ControlDataModelType.None },
                { ReportPointControlType.PositiveControl, ControlDataModelType.PositiveControl },
                { ReportPointControlType.NegativeControl, ControlDataModelType.NegativeControl },
                { ReportPointControlType.Blank, ControlDataModelType.BlankControl }
            };

        public static ControlDataModelType PurposeToControlType(ReportPointControlType control)
        {
            // Conc0 is outside the table and maps to None, like Sample; any other type missing
            // from the table, such as None, makes Single throw.
            if (control.Equals(ReportPointControlType.Conc0))
            {
                return ControlDataModelType.None;
            }
            return PurposeDictionary.Where(p => p.Key == control).Single().Value;
        }

        public static ReportPointControlType ControlTypeToPurpose(ControlDataModelType type)
        {
            // Values in the table are distinct, so the reverse lookup is unique; an unlisted value
            // yields the default ReportPointControlType key, and None maps back to Sample.
            return PurposeDictionary.Where(p => p.Value == type).SingleOrDefault().Key;
        }
    }
}
