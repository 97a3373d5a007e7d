/*
 * Shows one inject variable per series in the result table, read through an InjectVariableSource.
 * GetValue reads that variable from every sample curve of the series. It returns a value only when
 * all curves agree, and converts that value for display with InjectColumnValueConverter. Flow rate
 * and contact time use a fixed three-digit format, while other variables use the source's format.
 * Two columns are equal when their sources are equal.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class InjectColumn : IResultTableColumn
    {
        public InjectVariableSource InjectVariableSource { get; private set; }
        public bool IsNumeric => InjectVariableSource.IsNumeric;

        /// <summary>
        /// Holds every value defined by the InjectVariableType enum, read once. ValueSelector uses
        /// it to reject a variable value outside the enum, such as one cast from an integer.
        /// </summary>
        private static readonly IReadOnlyCollection<InjectVariableType> KnownColumnTypes = (InjectVariableType[])Enum.GetValues(typeof(InjectVariableType));

        public InjectColumn(InjectionTypeAndIndexModel inject, InjectVariableType variableType) : this(new InjectVariableSource(inject, variableType))
        {
        }

        public InjectColumn(InjectVariableSource source)
        {
            InjectVariableSource = source;
        }

        public IComparable GetValue(SeriesModel row)
        {
            // Distinct collapses equal values across curves: three curves with values 30, 30, 30
            // give one value, while 30, 30, 10 give two.
            var columnValues = row.SampleCurves.Select(ValueSelector).Distinct().ToList();
            // Both zero values (a series with no sample curves) and conflicting values give an
            // empty cell.
            if (columnValues.Count != 1)
            {
                return null;
            }

            return InjectColumnValueConverter.ConvertToColumnValue(columnValues.Single());
        }

        private IComparable ValueSelector(KinCurveModel c)
        {
            var type = InjectVariableSource.InjectVariable;
            // The check runs for each curve and throws instead of returning null, so an undefined
            // variable type fails the whole GetValue call as soon as one curve is read.
            if (!KnownColumnTypes.Contains(type)) throw new InvalidOperationException("Unknown column type " + type);
            // The value returned by the source must implement IComparable, or this cast throws.
            return (IComparable)InjectVariableSource.ValueFor(c);
        }

        /// <summary>
        /// Flow rate and contact time are shown with three digits; everything else uses the
        /// format of the variable source.
        /// </summary>
        public ValueFormatType ContentType(SeriesModel row) => InjectVariableSource.InjectVariable switch
        {
            InjectVariableType.FlowRate or
            InjectVariableType.ContactTime => ValueFormatType.ThreeDigitsFixedPointOrScientific,
            _ => InjectVariableSource.ValueFormatType
        };

        protected bool Equals(InjectColumn other)
        {
            return Equals(InjectVariableSource, other.InjectVariableSource);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((InjectColumn)obj);
        }

        /// <summary>
        /// The hash comes from the source alone, matching Equals; a null source hashes to 0.
        /// </summary>
        public override int GetHashCode() => InjectVariableSource?.GetHashCode() ?? 0;
    }
}
