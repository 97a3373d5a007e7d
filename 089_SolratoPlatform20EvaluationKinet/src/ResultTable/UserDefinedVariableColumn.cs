/*
 * Builds a text result-table column from a user-defined variable source, reading that variable on
 * each sample curve of a series. GetValue merges the curve values into one sorted, duplicate-free,
 * comma-separated string, and equality and hashing follow the underlying source.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class UserDefinedVariableColumn : IResultTableColumn
    {
        public UserDefinedVariableSource UserDefinedVariableSource { get; }

        public bool IsNumeric { get; }

        /// <summary>
        /// Computed once from the source at construction; a null source gives 0.
        /// </summary>
        private readonly int _hashCode;

        public UserDefinedVariableColumn(InjectionTypeAndIndexModel inject, string name, bool isNumeric) : this(new UserDefinedVariableSource(inject, name, isNumeric))
        {
            IsNumeric = isNumeric;
        }

        public UserDefinedVariableColumn(UserDefinedVariableSource source)
        {
            UserDefinedVariableSource = source;
            _hashCode = source?.GetHashCode() ?? 0;
        }

        public IComparable GetValue(SeriesModel row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            // Nulls are dropped and duplicates merged before sorting, then blank strings are
            // removed; for example curve values 2.5, 1, 2.5, null give "1, 2.5", and a series with
            // no sample curves gives empty text.
            return string.Join(", ",
                row.SampleCurves
                    .Select(ValueSelector)
                    .Where(v => v != null)
                    .Distinct()
                    .OrderBy(v => v)
                    .Select(ValueToString)
                    .Where(s => !string.IsNullOrWhiteSpace(s)));
        }

        private static string ValueToString(object value)
        {
            // Floats are formatted with the current culture; other values use their own ToString.
            return value is float ? ((float)value).ToString(CultureInfo.CurrentCulture) : value.ToString();
        }

        private IComparable ValueSelector(KinCurveModel c)
        {
            // The source value is cast to IComparable so it can be filtered for duplicates and
            // ordered.
            return (IComparable)UserDefinedVariableSource.ValueFor(c);
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            return ValueFormatType.Text;
        }

        #region Equality

        protected bool Equals(UserDefinedVariableColumn other)
        {
            // Static object.Equals handles a null source on either side before calling the
            // source's Equals.
            return Equals(UserDefinedVariableSource, other.UserDefinedVariableSource);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((UserDefinedVariableColumn)obj);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        #endregion
    }
}
