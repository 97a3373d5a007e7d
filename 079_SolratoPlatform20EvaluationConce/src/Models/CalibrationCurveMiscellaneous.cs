/*
 * Holds three small helpers for concentration evaluation: a counter that starts at 1, a read-only
 * snapshot of fitted calibration parameters, and an export that writes calibration data to a
 * stream. The snapshot is built from either a four-parameter or a linear-regression expression
 * model and fills only the fields of that expression type. The export builds a
 * ConcentrationDataExport from the model, adds the curves and then the points, and writes the
 * result.
 */
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    /// <summary>
    /// Counter that starts at 1 and has no reset; after two Increment calls Value is 3.
    /// </summary>
    public class CalibrationCurveNumber
    {
        public int Value { get; private set; } = 1;

        public void Increment()
        {
            Value++;
        }
    }

    public class CalibrationCurveParameterValues
    {
        public CalibrationExpressionType CalibrationExpressionType { get; }
        public ExpressionMessage Message { get; }
        public bool IsFitSuccessful { get; }
        /// <summary>
        /// Chi2, Rhi, Rlo, A1 and A2 are set only by the four-parameter constructor, and R2,
        /// Intercept and Slope only by the linear one; the other group always stays null.
        /// </summary>
        public double? Chi2 { get; }
        public double? Rhi { get; }
        public double? Rlo { get; }
        public double? A1 { get; }
        public double? A2 { get; }
        public double? R2 { get; }
        public double? Intercept { get; }
        public double? Slope { get; }

        public CalibrationCurveParameterValues(FourParameterExpressionModel fourParameterExpressionModel)
        {
            CalibrationExpressionType = CalibrationExpressionType.FourParameter;
            Message = fourParameterExpressionModel.Message;
            // Only a FitSuccessful message counts as a fit; on any other message the parameters stay
            // null, so callers must check IsFitSuccessful before reading them.
            IsFitSuccessful = Message == ExpressionMessage.FitSuccessful;
            if (!IsFitSuccessful)
                return;
            Chi2 = fourParameterExpressionModel.Chi2;
            Rhi = fourParameterExpressionModel.Rhi;
            Rlo = fourParameterExpressionModel.Rlo;
            A1 = fourParameterExpressionModel.A1;
            A2 = fourParameterExpressionModel.A2;
        }

        public CalibrationCurveParameterValues(LinearRegressionExpressionModel linearRegressionExpressionModel)
        {
            // Follows the same rule as the four-parameter constructor, with no fit message other
            // than FitSuccessful leaving R2, Intercept and Slope set.
            CalibrationExpressionType = CalibrationExpressionType.LinearRegression;
            Message = linearRegressionExpressionModel.Message;
            IsFitSuccessful = Message == ExpressionMessage.FitSuccessful;
            if (!IsFitSuccessful)
                return;
            R2 = linearRegressionExpressionModel.R2;
            Intercept = linearRegressionExpressionModel.Intercept;
            Slope = linearRegressionExpressionModel.Slope;
        }
    }

    /// <summary>
    /// Exports the model's calibration curves and calibration points as one data export, created
    /// fresh on each SaveTo call.
    /// </summary>
    public class CalibrationSampleChartExport : IDataExport
    {
        private readonly ConcentrationModel _model;

        public CalibrationSampleChartExport(ConcentrationModel model)
        {
            _model = model;
        }

        public void SaveTo(System.IO.Stream stream)
        {
            var export = new ConcentrationDataExport(_model);
            // Passes the chart's X axis logarithmic flag so the exported curves follow the axis
            // scale shown in the chart.
            export.AddCalibrationCurves(_model.CalibrationChart.Settings.XAxisScale.IsLogarithmic);
            export.AddCalibrationPoints();
            // ExportTo runs after both additions so the written data holds the curves and the
            // points.
            export.ExportTo(stream);
        }
    }
}
