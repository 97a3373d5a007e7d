/*
 * Writes sampled calibration curves for each curve group to a text exporter, taking EC50 or PLA
 * results according to the current analysis mode. For every analysis group connected to a curve
 * group, it samples each result model's sample and control curves at 100 X points across their X
 * range and evaluates them. A curve is added only when its evaluation is non-empty, under a name
 * built from the analysis name and the curve name.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public class CurveAnalysisDataExport
    {
        private readonly CurveAnalysisSettingsModel _curveAnalysisSettingsModel;
        private readonly CurveToTextConverter _exporter;


        public CurveAnalysisDataExport(CurveAnalysisSettingsModel curveAnalysisSettingsModel, CurveToTextConverter exporter)
        {
            _curveAnalysisSettingsModel = curveAnalysisSettingsModel;
            _exporter = exporter;
        }

        public void AddCalibrationCurves(IEnumerable<ICurveGroupModel> curveGroups, bool logarithmic)
        {
            foreach (var group in curveGroups)
            {
                // The two checks are independent, but a single mode value matches at most one of
                // them.
                if (_curveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Ec50)
                    AddEc50Curves(group, logarithmic);
                if (_curveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Pla)
                    AddPlaCurves(group, logarithmic);
            }
        }

        private void AddPlaCurves(ICurveGroupModel group, bool logarithmic)
        {
            var plaModel = _curveAnalysisSettingsModel.PlaModel;
            var ptIsConnectedToSurface = plaModel.CommonFit;
            var pIsConnectedToSurface = plaModel.IndividualFit;
            var plaGroups = plaModel.Groups.Where(g => g.ConnectedTo(group)).ToList();
            foreach (var resultModel in plaGroups.SelectMany(plaGroup => plaGroup.ResultModels))
            {
                // Both flags may be set, which gives each curve an individual-fit entry and a
                // common-slope entry with distinct suffixes.
                if (pIsConnectedToSurface)
                {
                    AddCurve(CurveName(plaModel, resultModel.SampleCurve) + "_individual fit", resultModel.SampleCurve, logarithmic, false);
                    AddCurve(CurveName(plaModel, resultModel.ControlCurve) + "_individual fit", resultModel.ControlCurve, logarithmic, false);

                }

                if (ptIsConnectedToSurface)
                {
                    AddCurve(CurveName(plaModel, resultModel.SampleCurve) + "_common fit", resultModel.SampleCurve, logarithmic, true);
                    AddCurve(CurveName(plaModel, resultModel.ControlCurve) + "_common fit", resultModel.ControlCurve, logarithmic, true);

                }
            }
        }

        private static string CurveName(ICurveAnalysis curveAnalysisModel, CurveAnalysisCurveModelBase curve)
        {
            return $"{curveAnalysisModel.Name}_{curve.Name}";
        }

        private void AddEc50Curves(ICurveGroupModel group, bool logarithmic)
        {
            var ec50Model = _curveAnalysisSettingsModel.Ec50Model;
            var ec50Groups = ec50Model.Groups.Where(g => g.ConnectedTo(group));
            foreach (var resultModel in ec50Groups.SelectMany(ec50Group => ec50Group.ResultModels))
            {
                // EC50 curves without any positive-X point are skipped here, while the PLA path
                // adds curves regardless of IsValid.
                if (resultModel.SampleCurve.IsValid)
                    AddCurve(CurveName(ec50Model, resultModel.SampleCurve), resultModel.SampleCurve, logarithmic, false);
                if (resultModel.ControlCurve.IsValid)
                    AddCurve(CurveName(ec50Model, resultModel.ControlCurve), resultModel.ControlCurve, logarithmic, false);
            }
        }

        private void AddCurve(string curveName, CurveAnalysisCurveModelBase curveModel, bool logarithmic, bool useCommonSlope)
	    {
		    // Bounds come from the curve's XRange for the chosen fit; with no included points both
		    // bounds are NaN.
		    var min = curveModel.XRange(useCommonSlope)[0];
		    var max = curveModel.XRange(useCommonSlope)[1];
		    var x = logarithmic ? ArrayFactory.CreateLogarithmicArray(min, max, 100) : ArrayFactory.CreateLinearArray(min, max, 100);
			// The common-slope flag chooses which fit is sampled; the same x array is exported
			// alongside the result.
			var y = useCommonSlope ? curveModel.EvaluateWithCommonSlope(x).ToArray() : curveModel.Evaluate(x).ToArray();
            // An empty y, such as from the base EvaluateWithCommonSlope, means nothing is exported
            // for this curve.
            if (y.Any())
		        _exporter.AddCurve(curveName, x, y);
	    }
    }
}
