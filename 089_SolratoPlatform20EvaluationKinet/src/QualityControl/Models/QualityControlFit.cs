/*
 * Bundles the inputs that quality control judges a fit on. These are whether the series ran as a
 * single cycle or several, one QualityControlCurve per included sample curve, and the U-value
 * status, direction and value from the fit results. It also records whether the RI template
 * parameter was fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    internal class QualityControlFit : IQualityControlFit
    {
        public QualityControlApproach Approach { get; }
        public IReadOnlyCollection<IQualityControlCurve> Curves { get; }
        public UValueStatus UValueStatus { get; }
        public UValueDirection UValueDirection { get; }
        public double? UValue { get; }
        public bool IsRIConstant { get; }

        public QualityControlFit(SeriesModel series, FitResultsModel results, TemplateParameterCollection templateParameters)
        {
            // A series whose maximum is one injection counts as SingleCycle; any other value,
            // including zero, selects MultiCycle.
            Approach = series.MaxNoInjections == 1 ? QualityControlApproach.SingleCycle : QualityControlApproach.MultiCycle;
            Curves = series.AllIncludedSampleCurves
                .Select(c => new QualityControlCurve(c, results))
                .ToList();
            UValueStatus = results.UValueStatus;
            UValueDirection = results.UValueDirection;
            UValue = results.UValue;
            // Single throws if the template holds no parameter named exactly "RI" (ordinal,
            // case-sensitive) or holds more than one.
            IsRIConstant = templateParameters.Single(t => string.Equals(t.Name, "RI", StringComparison.Ordinal)).FitPublic == ParameterFitPublic.Fixed;
        }
    }
}
