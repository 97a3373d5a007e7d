/*
 * Writes the blank curves of a kinetics model, then one median curve per blank curve set, as text
 * to a stream. SaveTo fills a single CurveToTextConverter that uses the current culture, first
 * with every blank curve that is a KinCurveModel and then with the medians. It exports only after
 * both steps, so all curves land in one output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
    public class BlankChartDataExport : IDataExport
    {
        private readonly KineticsAffinityModel _model;

        public BlankChartDataExport(KineticsAffinityModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            // OfType drops any blank curve value that is not a KinCurveModel, so such entries are
            // left out of the export.
            IEnumerable<KinCurveModel> modelBlankCurves = _model.BlanksCurves.Values.OfType<KinCurveModel>();
            var exporter = new CurveToTextConverter(System.Globalization.CultureInfo.CurrentCulture);

            AddBlankCurves(modelBlankCurves, exporter);
            AddMedians(exporter);

            exporter.ExportTo(stream);
        }

        private static void AddBlankCurves(IEnumerable<KinCurveModel> curves, CurveToTextConverter exporter)
        {
            foreach (var blankCurveModel in curves)
            {
                // Values are taken without blank subtraction, so the exported values are not
                // reduced by any blank.
                var xyValues = blankCurveModel.CreateXyValuesNoBlankSubtraction();
                exporter.AddCurve(CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(blankCurveModel, blankCurveModel.VariableAndResponseInjectionProvider), xyValues.XValues.Select(v => (double) v).ToArray(), xyValues.YValues);
            }
        }

        private void AddMedians(CurveToTextConverter exporter)
        {
            foreach (var subtractionCurveSet in _model.BlankCurveSets)
            {
                var xyValues = subtractionCurveSet.CreateMedianCurveXyData();
                // A set whose median data comes back null adds no curve. The name lists every
                // subtraction curve, so curves A and B give "Median A; B; " with a trailing
                // separator.
                if (xyValues != null)
                {
                    string accumulator = subtractionCurveSet.SubtractionCurves.Aggregate("Median ",
                        (acc, curve) => acc + CurveIdentifierStringProvider.SemicolonCurveInfo(curve) + "; ");
                    exporter.AddCurve(accumulator, xyValues.XValues.Select(v => (double)v).ToArray(), xyValues.YValues);
                }
            }
        }
    }
}
