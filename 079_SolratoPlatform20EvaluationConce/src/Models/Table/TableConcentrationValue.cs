/*
 * Wraps a concentration model for table display as a symbol prefix plus one numeric value, taken
 * from the bound that matches the value type. Ordering, equality and hashing use only that numeric
 * value and ignore the type, so "< 5" and "5" compare equal and sort together. Only EqualTo values
 * are offered for calculation.
 */
using System;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

// ReSharper disable InconsistentNaming

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
    public class TableConcentrationValue : IComparable, IValueWithSymbol, ICalculable
    {
        #region Members

        private readonly ConcentrationValueModel _model;

        #endregion

        #region Public Properties

        /// <summary>
        /// Widens the float from NumericValue to double. It is null for an unrecognised value type.
        /// </summary>
        public double? Value => NumericValue();

        /// <summary>
        /// The trailing space separates the symbol from the number. EqualTo and any other type get
        /// an empty prefix.
        /// </summary>
        public string Symbol
        {
            get
            {
                switch (_model.ValueType)
                {
                    case ConcentrationValueType.GreaterThan:
                        return "> ";
                    case ConcentrationValueType.LessThan:
                        return "< ";
                    case ConcentrationValueType.EqualTo:
                        return "";
                    default:
                        return "";
                }
            }
        }

        public ConcentrationValueType ValueType => _model.ValueType;

        /// <summary>
        /// Reads only the field that matches ValueType, so a LessThan model returns LessThanValue
        /// even if EqualToValue is set.
        /// </summary>
        public float? NumericValue()
        {
            switch (_model.ValueType)
            {
                case ConcentrationValueType.GreaterThan:
                    return _model.GreaterThanValue;
                case ConcentrationValueType.LessThan:
                    return _model.LessThanValue;
                case ConcentrationValueType.EqualTo:
                    return _model.EqualToValue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Bounded values give null, so a "&gt; 10" result is left out of calculations.
        /// </summary>
        public double? CalculableValue => _model.ValueType == ConcentrationValueType.EqualTo ? _model.EqualToValue : null;
        #endregion

        #region Constructor

        public TableConcentrationValue(ConcentrationValueModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        #endregion

        #region Comparison

        /// <summary>
        /// A null argument sorts before this value. An argument of another type throws
        /// InvalidCastException at the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            if (obj == null)
            {
                return 1;
            }

            var other = (TableConcentrationValue) obj;

            return NaturalSortComparer.Default.Compare(NumericValue(), other.NumericValue());
        }

        public override bool Equals(object obj)
        {
            // Compares only numeric values, so GreaterThan 5 equals EqualTo 5.
            return obj is TableConcentrationValue other && Equals(NumericValue(), other.NumericValue());
        }

        public static bool Equals(TableConcentrationValue x, TableConcentrationValue y)
        {
            // Two null references are equal, because both numeric values are null.
            return Equals(x?.NumericValue(), y?.NumericValue());
        }

        /// <summary>
        /// Hashes the same numeric value Equals uses, so equal values hash alike; a null value
        /// hashes to zero.
        /// </summary>
        public override int GetHashCode()
        {
            return NumericValue().GetHashCode();
        }

        public static bool operator !=(TableConcentrationValue x, TableConcentrationValue y)
        {
            return !Equals(x, y);
        }

        /// <summary>
        /// Null sorts lowest: null &lt; value is true, and null &lt; null is false.
        /// </summary>
        public static bool operator <(TableConcentrationValue x, TableConcentrationValue y)
        {
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
            {
                return false;
            }
            if (ReferenceEquals(x, null))
            {
                return true;
            }
            return x.CompareTo(y) < 0;
        }

        public static bool operator ==(TableConcentrationValue x, TableConcentrationValue y)
        {
            return Equals(x, y);
        }

        /// <summary>
        /// A null x gives false. A non-null x against a null y gives true through CompareTo's rule
        /// for null.
        /// </summary>
        public static bool operator >(TableConcentrationValue x, TableConcentrationValue y)
        {
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
            {
                return false;
            }
            if (ReferenceEquals(x, null))
            {
                return false;
            }
            return x.CompareTo(y) > 0;
        }
        #endregion
    }
}
