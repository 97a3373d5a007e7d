using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers
{
    /// <summary>
    /// The Report export service curve helper class.
    /// </summary>
    internal class ReportExportServiceCurveHelper
    {
        internal static void SetCurveMetadata(ReportCurveRun reportCurve, ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            reportCurve.RunNumber = curve.CurveOrigin.RunNumber;
            reportCurve.IsSingleRun = curve.CurveOrigin.IsSingleRun;
            reportCurve.CycleNumber = curve.CurveOrigin.CycleNumber;
            reportCurve.FlowChannel = curve.CurveOrigin.FlowChannel;
            reportCurve.FlowCellTypeAsString = curve.CurveOrigin.FlowCell.ToString();
            reportCurve.SensorgramTypeAsString = curve.CurveOrigin.SensorgramTypeDisplayName;
            reportCurve.AnalysisStepPurposeAsString = curve.CurveOrigin.AnalysisStepPurpose.ToString();
            reportCurve.AnalysisStepName = curve.CurveOrigin.AnalysisStepName;
            reportCurve.Temperature = curve.CurveOrigin.Temperature;
            reportCurve.IsExcluded = curve.Markers.Excluded;
            reportCurve.Markers = curve.Markers.AssignedCurveMarkerNames();
            reportCurve.ControlTypeAsString = ToControlTypeAsString(curve, variableAndResponseInjectionProvider);
            reportCurve.IsPositiveOrNegativeControl = ToIsPositiveOrNegativeControlInject(curve, variableAndResponseInjectionProvider);
        }

        private static string ToControlTypeAsString(ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            IInjectionModel variableInjection = variableAndResponseInjectionProvider.VariableInjection(curve.Injections);
            if (variableInjection == null)
            {
                return string.Empty;
            }

            NamedSubInjectionType selectedSubInjectionType = variableAndResponseInjectionProvider.
                NamedSubInjectionForSelectedVariableInjection;

            switch (variableInjection)
            {
                case IInjectionModelAba commonInject:
                    return commonInject.ControlType.ToString();

                case IInjectionModelCommon commonInject:
                    return commonInject.ControlType.ToString();

                case IInjectionModelDual dualInject:
                    NamedSubInjectionType selectedInjection = PreferredNamedSubInjection(selectedSubInjectionType);
                    ISubInjectionDataDual subInjection = dualInject.SubInjectionData(selectedInjection);
                    return subInjection.ControlType.ToString();

                default:
                    throw new System.ArgumentOutOfRangeException(nameof(variableAndResponseInjectionProvider),
                        "Unhandled injection type of the selected variable injection.");
            }
        }

        private static bool ToIsPositiveOrNegativeControlInject(ICurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            IInjectionModel variableInjection = variableAndResponseInjectionProvider.VariableInjection(curve.Injections);
            if (variableInjection == null)
            {
                return false;
            }

            NamedSubInjectionType selectedSubInjectionType = variableAndResponseInjectionProvider.
                NamedSubInjectionForSelectedVariableInjection;

            switch (variableInjection)
            {
                case IInjectionModelAba commonInject:
                    return commonInject.IsPositiveOrNegativeControlInject;

                case IInjectionModelCommon commonInject:
                    return commonInject.IsPositiveOrNegativeControlInject;

                case IInjectionModelDual dualInject:
                    NamedSubInjectionType selectedInjection = PreferredNamedSubInjection(selectedSubInjectionType);
                    ISubInjectionDataDual subInjection = dualInject.SubInjectionData(selectedInjection);
                    return subInjection.IsPositiveOrNegativeControlInject;

                default:
                    throw new System.ArgumentOutOfRangeException(nameof(variableAndResponseInjectionProvider),
                        "Unhandled injection type of the selected variable injection.");
            }
        }

        private static NamedSubInjectionType PreferredNamedSubInjection(NamedSubInjectionType selectedNamedSubInjection)
        {
            // With no sub injection selected, use the last one of the dual injection (B), as poly injections do
            return selectedNamedSubInjection == NamedSubInjectionType.None ?
                NamedSubInjectionType.B :
                selectedNamedSubInjection;
        }

        internal static void CopyXyValuesToReportCurve(XyValues xyValues, ReportCurve reportCurve)
        {
            int length = xyValues.Length;
            double[] xValues = new double[length];
            double[] yValues = new double[length];
            System.Array.Copy(xyValues.XValues.ToArray(), xValues, length);
            System.Array.Copy(xyValues.YValues.ToArray(), yValues, length);

            reportCurve.XValues = xValues.ToList();
            reportCurve.YValues = yValues.ToList();
        }

        internal static List<double> CopyDoubleArrayToList(double[] sourceArray)
        {
            int length = sourceArray.Length;
            double[] destArray = new double[length];
            System.Array.Copy(sourceArray, destArray, length);
            return destArray.ToList();
        }
    }
}
