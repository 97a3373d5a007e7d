/*
 * Reads and edits one PLA settings value of a PlaSettingsModel row. Each instance is fixed to one
 * PlaSettingsColumnType. ValueFor maps it to a limit, the name or the fit message, and SetValueFor
 * passes an edited number to the row's matching ValidateAndSet method. Compare orders rows by the
 * ValueFor results through NaturalSortComparer.Default. Unlike the result columns, the four limit
 * columns accept edits and are shown with four digits.
 */
using System;
using System.Collections;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public class PlaSettingTableColumn : ICurveAnalysisColumn, IComparer
    {
        /// <summary>
        /// These four limit columns are the only ones formatted with four digits and reported as
        /// numeric; GroupName and FitMessage are text.
        /// </summary>
        private static readonly PlaSettingsColumnType[] NumericColumnTypes = new[]
                                                                             {
                                                                                 PlaSettingsColumnType.Low, 
                                                                                 PlaSettingsColumnType.High, 
                                                                                 PlaSettingsColumnType.LowPercent,
                                                                                 PlaSettingsColumnType.HighPercent,
                                                                             };

        /// <summary>
        /// A non-row argument fails the cast, a null one throws from ValueFor, and a row of another
        /// model type compares as a null value.
        /// </summary>
        public int Compare(object x, object y)
        {
            object a = ValueFor((ICurveAnalysisPointSource)x);
            object b = ValueFor((ICurveAnalysisPointSource)y);

            return NaturalSortComparer.Default.Compare(a, b);
        }

        public PlaSettingsColumnType ColumnType { get; }
        public CurveSourceEntity Entity { get; }

        public PlaSettingTableColumn(PlaSettingsColumnType type)
        {
            // PlaSettingTableModel.ColumnFrom locates a column by this entity's Type.
            Entity = new PlaSettingsColumnEntity
                         {
                             Type = EnumConverter.MapByNameFast<PlaSettingsColumnTypeDal>(type)
                         };
            ColumnType = type;
        }

        public ValueFormatType ValueFormatType
        {
            get
            {
                if (NumericColumnTypes.Contains(ColumnType))
                    return ValueFormatType.FourDigitsFixedPointOrScientific;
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

            // GroupName reads the row's Name. Low and High read AbsoluteLowerLimit and
            // AbsoluteUpperLimit, while LowPercent and HighPercent read LowerLimit and UpperLimit.
            PlaSettingsModel data = row as PlaSettingsModel;
            if (data == null)
                return null;

            switch (ColumnType)
            {
                case PlaSettingsColumnType.GroupName:
                    return data.Name;
                case PlaSettingsColumnType.Low:
                    return data.AbsoluteLowerLimit;
                case PlaSettingsColumnType.High:
                    return data.AbsoluteUpperLimit;
                case PlaSettingsColumnType.LowPercent:
                    return data.LowerLimit;
                case PlaSettingsColumnType.HighPercent:
                    return data.UpperLimit;
                case PlaSettingsColumnType.FitMessage:
                    return data.FitMessage;
            }
            return null;
        }

        /// <summary>
        /// Returns false instead of throwing when the row is not a PlaSettingsModel or the column
        /// is GroupName or FitMessage; for the four limit columns, the result is whatever the row's
        /// validation returns.
        /// </summary>
        public bool SetValueFor(ICurveAnalysisPointSource row, double value)
        {
            if (row == null) throw new ArgumentNullException("row");

            PlaSettingsModel data = row as PlaSettingsModel;
            if (data == null)
                return false;

            switch (ColumnType)
            {
                case PlaSettingsColumnType.GroupName:
                    return false;
                case PlaSettingsColumnType.Low:
                    // Example: editing the Low cell with 0.5 calls
                    // ValidateAndSetAbsoluteLowerLimit(0.5), while editing LowPercent calls
                    // ValidateAndSetLowerLimit; either way the bool it returns is passed back
                    // unchanged.
                    return data.ValidateAndSetAbsoluteLowerLimit(value);
                case PlaSettingsColumnType.High:
                    return data.ValidateAndSetAbsoluteUpperLimit(value);
                case PlaSettingsColumnType.LowPercent:
                    return data.ValidateAndSetLowerLimit(value);
                case PlaSettingsColumnType.HighPercent:
                    return data.ValidateAndSetUpperLimit(value);
                case PlaSettingsColumnType.FitMessage:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Unparsable names fall back to FitMessage. Names from Enum.GetNames of this enum, as
        /// PlaSettingTableModel passes them, always parse.
        /// </summary>
        public static PlaSettingsColumnType FindColumnTypeFromName(string name)
        {
            if (!Enum.TryParse(name, out PlaSettingsColumnType res))
            {
                return PlaSettingsColumnType.FitMessage;
            }

            return res;
        }
    }
}
