/*
 * Shows the U-value of the current kinetics fit, read as UValueTimes100, with no decimals, leaving
 * the cell empty when there is no valid result.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class UValueColumn : IResultTableColumn
    {
        public string ModelName { get; }
        public bool IsNumeric => true;

        public UValueColumn(string modelName)
        {
            ModelName = modelName;
        }

        public IComparable GetValue(SeriesModel row)
        {
            // A null row, a missing kinetics fit, missing results, or results with IsValid false
            // all yield null; ModelName plays no part in this lookup.
            return row?.CurrentFitModelKinetics?.Results is { IsValid: true } results ? results.UValueTimes100 : (IComparable)null;
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            return ValueFormatType.NoDecimals;
        }

        public override bool Equals(object obj)
        {
            // Equality uses ModelName alone, compared ordinally.
            return obj is UValueColumn columnDefinition &&
                   string.Equals(ModelName, columnDefinition.ModelName, StringComparison.Ordinal) ;
        }

        public override int GetHashCode()
        {
            // The hash matches Equals; a null ModelName makes this call throw.
            return ModelName.GetHashCode();
        }
    }
}
