/*
 * Reads one EC50 settings value out of a curve row for display and sorting. Each instance is fixed
 * to one Ec50SettingsColumnType, and ValueFor switches on it to pick a property of an
 * Ec50CurveModel. Compare orders two rows by those values. ValueFormatType and IsNumeric both
 * decide numeric treatment from the same NumericColumnTypes list, so they always agree. The column
 * is read-only, because SetValueFor always throws.
 */
using System;
using System.Collections;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public class Ec50SettingTableColumn : ICurveAnalysisColumn, IComparer
    {
        /// <summary>
        /// Types listed here are formatted with three digits and report IsNumeric true; every other
        /// type, such as GroupName, SeriesName or Function, is shown as text.
        /// </summary>
        private static readonly Ec50SettingsColumnType[] NumericColumnTypes = new[]
                                                                              {
                                                                                  Ec50SettingsColumnType.RelativePotency,
                                                                                  Ec50SettingsColumnType.A2,
                                                                                  Ec50SettingsColumnType.Chi2,
                                                                                  Ec50SettingsColumnType.Rhi,
                                                                                  Ec50SettingsColumnType.Rlo
                                                                              };

        /// <summary>
        /// Both arguments are cast to ICurveAnalysisPointSource, so a non-row object throws
        /// InvalidCastException and a null row throws from ValueFor; rows that yield null values
        /// are still handed to NaturalSortComparer.Default.
        /// </summary>
        public int Compare(object x, object y)
        {
            object a = ValueFor((ICurveAnalysisPointSource)x);
            object b = ValueFor((ICurveAnalysisPointSource)y);

            return NaturalSortComparer.Default.Compare(a, b);
        }

        public Ec50SettingsColumnType ColumnType { get; }
        public CurveSourceEntity Entity { get; }

        public Ec50SettingTableColumn(Ec50SettingsColumnType type)
        {
            // The entity carries the DAL form of the column type, produced by
            // EnumConverter.MapByNameFast; the settings table model finds a column by comparing
            // this Type.
            Entity = new Ec50SettingColumnEntity()
            {
                Type = EnumConverter.MapByNameFast<Ec50SettingsColumnTypeDal>(type)
            };
            ColumnType = type;
        }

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

            // Rows that are not an Ec50CurveModel, and curves whose IsValid is false, give null
            // for every column, including GroupName and SeriesName.
            Ec50CurveModel data = row as Ec50CurveModel;
            if (data == null) return null;
            if (!data.IsValid) return null;

            switch (ColumnType)
            {
                case Ec50SettingsColumnType.GroupName:
                    return data.GroupName;
                case Ec50SettingsColumnType.SeriesName:
                    return data.Name;
                // The RelativePotency column shows the curve's InflectionPoint, and the Function
                // column below shows ModelUsed.
                case Ec50SettingsColumnType.RelativePotency:
                    return data.InflectionPoint;
                case Ec50SettingsColumnType.A2:
                    return data.A2;
                case Ec50SettingsColumnType.Chi2:
                    return data.Chi2;
                case Ec50SettingsColumnType.Rhi:
                    return data.Rhi;
                case Ec50SettingsColumnType.Rlo:
                    return data.Rlo;
                case Ec50SettingsColumnType.Function:
                    return data.ModelUsed;
                case Ec50SettingsColumnType.FitMessage:
                    return data.FitMessage;
            }
            // Any column type the switch does not handle gives null, just as an invalid curve
            // does.
            return null;
        }

        public bool SetValueFor(ICurveAnalysisPointSource row, double value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A name that does not parse falls back to SeriesName. The settings table model only
        /// passes names from Enum.GetNames of this same enum, so that fallback is never reached
        /// there.
        /// </summary>
        public static Ec50SettingsColumnType FindColumnTypeFromName(string name)
        {
            if (Enum.TryParse(name, out Ec50SettingsColumnType res))
            {
                return res;
            }

            return Ec50SettingsColumnType.SeriesName;
        }
    }
}
