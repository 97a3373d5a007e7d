using System;
using System.Collections;
using System.Linq;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    /// <summary>
    /// Column in EC50 result table
    /// </summary>
    public class Ec50ResultTableColumn : ICurveAnalysisColumn, IComparer
    {
        /// <summary>
        /// These columns are rounded for display and reported as numeric; all others are shown
        /// directly.
        /// </summary>
        private static readonly Ec50ResultsColumnType[] NumericColumnTypes = {
            Ec50ResultsColumnType.RelativePotency, Ec50ResultsColumnType.ConfidenceIntervalLow, Ec50ResultsColumnType.ConfidenceIntervalHigh
        };

        /// <summary>
        /// Compares two points
        /// </summary>
        /// <param name="x"> 
        /// First object to compare
        /// </param>
        /// <param name="y"> 
        /// Second object to compare
        /// </param>
        /// <returns>
        /// A value less than zero, if X less than Y; zero, if x equals y; else a value greater than zero
        /// </returns>
        public int Compare(Object x, Object y)
        {
            // Both arguments must be ICurveAnalysisPointSource or the cast throws; rows that are
            // not valid EC50 rows give null values, which are then compared by
            // NaturalSortComparer.
            var first = ValueFor((ICurveAnalysisPointSource)x);
            var second = ValueFor((ICurveAnalysisPointSource)y);
            return NaturalSortComparer.Default.Compare(first, second);
        }

        /// <summary>
        /// Type of this column
        /// </summary>
        public Ec50ResultsColumnType ColumnType { get; }

        public CurveSourceEntity Entity { get; }

        /// <summary>
        /// Ec50ResultTableColumn constructor
        /// </summary>
        /// <param name="type"> 
        /// Type of result column
        /// </param>
        public Ec50ResultTableColumn(Ec50ResultsColumnType type)
        {
            // The DAL type is mapped by enum name, so both enums need matching member names.
            Entity = new Ec50ResultColumnEntity
            {
                Type = EnumConverter.MapByNameFast<Ec50ResultsColumnTypeDal>(type)
            };
            ColumnType = type;
        }

        /// <summary>
        /// Type of column for values formatter
        /// </summary>
        public ValueFormatType ValueFormatType
        {
            get
            {
                return NumericColumnTypes.Contains(ColumnType) ?
                    ValueFormatType.ThreeDigitsFixedPointOrScientific : ValueFormatType.Text;
            }
        }

        /// <summary>
        /// Is column numeric
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                return NumericColumnTypes.Contains(ColumnType);
            }
        }

        /// <summary>
        /// Gets result row value for column
        /// </summary>
        /// <param name="row"> 
        /// Result row for which values will be calculated
        /// </param>
        /// <returns>
        /// Value for this column and row
        /// </returns>
        public Object ValueFor(ICurveAnalysisPointSource row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }
            var ec50Row = row as Ec50ResultModel;
            if (ec50Row == null)
            {
                return null;
            }
            // A row with either curve invalid shows no value in any column, including the name
            // columns.
            if (!ec50Row.IsBothCurvesValid)
            {
                return null;
            }
            switch (ColumnType)
            {
                case Ec50ResultsColumnType.GroupName:
                    return ec50Row.GroupName;
                case Ec50ResultsColumnType.ControlName:
                    return ec50Row.ControlName;
                case Ec50ResultsColumnType.NonControlName:
                    return ec50Row.NonControlName;
                case Ec50ResultsColumnType.RelativePotency:
                    return ec50Row.RelativePotency;
                case Ec50ResultsColumnType.FitMessage:
                    return ec50Row.FitMessage;
                case Ec50ResultsColumnType.ConfidenceIntervalLow:
                    return ec50Row.LowerConfidenceInterval;
                case Ec50ResultsColumnType.ConfidenceIntervalHigh:
                    return ec50Row.UpperConfidenceInterval;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Setting values is not supported for result columns
        /// </summary>
        /// <param name="row">
        /// Row where set operation should be done
        /// </param>
        /// <param name="value">
        /// New value to assign
        /// </param>
        public bool SetValueFor(ICurveAnalysisPointSource row, double value)
        {
            // Result values come from the fit and are read-only, so any edit attempt throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Searches for column type by its string name
        /// </summary>
        /// <param name="name">
        /// Name of column in TemplateReportTable
        /// </param>
        /// <returns>
        /// Column type element from the enum
        /// </returns>
        public static Ec50ResultsColumnType FindColumnTypeFromName(string name)
        {
            Ec50ResultsColumnType c;
            // An unknown or null name falls back to GroupName rather than failing; the parse is
            // case-sensitive and also accepts numeric strings.
            return Enum.TryParse(name, out c) ? c : Ec50ResultsColumnType.GroupName;
        }
    }
}
