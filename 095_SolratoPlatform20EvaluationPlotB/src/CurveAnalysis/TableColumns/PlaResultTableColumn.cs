/*
 * Reads one value of a PLA result row for display and sorting. An instance is fixed to one
 * PlaResultsColumnType, and ValueFor maps that type onto a property of PlaResultModel. Compare
 * orders two rows by those values through NaturalSortComparer.Default. ValueFormatType and
 * IsNumeric derive numeric treatment from the same NumericColumnTypes list. Values cannot be
 * edited here, because SetValueFor throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public class PlaResultTableColumn : ICurveAnalysisColumn, IComparer
    {
        /// <summary>
        /// Ten types are listed here: relative potency, the common, control and sample slopes and
        /// R2 values, slope ratio and both confidence-interval bounds. They are formatted with
        /// three digits and report IsNumeric; GroupName, Control, Sample and FitMessage stay text.
        /// </summary>
        private static readonly PlaResultsColumnType[] NumericColumnTypes = new[]
                                                                                {
                                                                                    PlaResultsColumnType.RelativePotency,
                                                                                    PlaResultsColumnType.CommonSlope,
                                                                                    PlaResultsColumnType.CommonR2,
                                                                                    PlaResultsColumnType.ControlSlope,
                                                                                    PlaResultsColumnType.SampleSlope,
                                                                                    PlaResultsColumnType.ControlR2,
                                                                                    PlaResultsColumnType.SampleR2,
                                                                                    PlaResultsColumnType.SlopeRatio,
                                                                                    PlaResultsColumnType.ConfidenceIntervalLow,
                                                                                    PlaResultsColumnType.ConfidenceIntervalHigh,
                                                                                };

        /// <summary>
        /// Both arguments must be ICurveAnalysisPointSource rows or the cast throws. A row that is
        /// not a PlaResultModel yields null and is compared as a null value.
        /// </summary>
        public int Compare(object x, object y)
        {
            object a = ValueFor((ICurveAnalysisPointSource)x);
            object b = ValueFor((ICurveAnalysisPointSource)y);

            return NaturalSortComparer.Default.Compare(a, b);
        }

        public PlaResultsColumnType ColumnType { get; }
        public CurveSourceEntity Entity { get; }

        public PlaResultTableColumn(PlaResultsColumnType type)
        {
            // This DAL-typed copy of the column type is what PlaResultTableModel.ColumnFrom
            // compares when it looks a column up.
            Entity = new PlaResultColumnEntity
                         {
                             Type = EnumConverter.MapByNameFast<PlaResultsColumnTypeDal>(type)
                         };
            ColumnType = type;
        }

        /// <summary>
        /// Each read scans NumericColumnTypes with a linear Contains over its ten entries.
        /// </summary>
        public ValueFormatType ValueFormatType
        {
            get
            {
                if (NumericColumnTypes.Contains(ColumnType))
                    return ValueFormatType.ThreeDigitsFixedPointOrScientific;
                return ValueFormatType.Text;
            }
        }

        public bool IsNumeric
        {
            get { return NumericColumnTypes.Contains(ColumnType); }
        }

        public object ValueFor(ICurveAnalysisPointSource row)
        {
            if (row == null) throw new ArgumentNullException("row");

            // Unlike the EC50 settings column, there is no validity check here: any PlaResultModel
            // row returns its stored values.
            PlaResultModel data = row as PlaResultModel;
            if (data == null)
                return null;

            switch (ColumnType)
            {
                case PlaResultsColumnType.GroupName:
                    return data.GroupName;
                // The Control column reads ControlName and the Sample column reads NonControlName.
                case PlaResultsColumnType.Control:
                    return data.ControlName;
                case PlaResultsColumnType.Sample:
                    return data.NonControlName;
                case PlaResultsColumnType.RelativePotency:
                    return data.RelativePotency;
                case PlaResultsColumnType.CommonSlope:
                    return data.CommonSlope;
                case PlaResultsColumnType.CommonR2:
                    return data.CommonR2;
                case PlaResultsColumnType.ControlSlope:
                    return data.ControlSlope;
                case PlaResultsColumnType.SampleSlope:
                    return data.SampleSlope;
                case PlaResultsColumnType.ControlR2:
                    return data.ControlR2;
                case PlaResultsColumnType.SampleR2:
                    return data.SampleR2;
                case PlaResultsColumnType.SlopeRatio:
                    return data.SlopeRatio;
                case PlaResultsColumnType.FitMessage:
                    return data.FitMessage;
                // The confidence-interval columns read LowerConfidenceInterval and
                // UpperConfidenceInterval; the table model drops both columns when no row has
                // confidence values.
                case PlaResultsColumnType.ConfidenceIntervalLow:
                    return data.LowerConfidenceInterval;
                case PlaResultsColumnType.ConfidenceIntervalHigh:
                    return data.UpperConfidenceInterval;
            }
            // A type the switch does not handle gives null, the same as a row of another model
            // type.
            return null;
        }

        /// <summary>
        /// Every result column is read-only, so callers must not route cell edits here; every call
        /// throws NotSupportedException.
        /// </summary>
        public bool SetValueFor(ICurveAnalysisPointSource row, double value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A name that fails Enum.TryParse maps to FitMessage, which the table model then skips
        /// when no row has a fit message. With names taken from Enum.GetNames of this enum, as the
        /// model passes them, parsing always succeeds.
        /// </summary>
        public static PlaResultsColumnType FindColumnTypeFromName(string name)
        {
            if (!Enum.TryParse(name, out PlaResultsColumnType res))
            {
                return PlaResultsColumnType.FitMessage;
            }

            return res;
        }
    }
}
