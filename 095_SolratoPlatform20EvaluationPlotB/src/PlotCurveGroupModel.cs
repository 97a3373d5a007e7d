/*
 * Pairs each primary curve with the secondary curve at the same index to build the plot curves of
 * one curve group, and hands them to the base group as its curve list. When no secondary list is
 * given, the primary list stands in for it in SecondaryCurves, and each plot curve is built with a
 * null second curve.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotCurveGroupModel : CurveGroupModel
    {
        private readonly ReadOnlyCollection<ICurveModel> _primaryCurves;
        private readonly ReadOnlyCollection<ICurveModel> _secondaryCurves;

        public PlotCurveGroupModel(CurveGroupEntity entity, List<ICurveModel> primaryCurves, List<ICurveModel> secondaryCurves, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
            : base(entity, CalculatePlotCurves(primaryCurves, secondaryCurves, variableAndResponseInjectionProvider))
        {
            _primaryCurves = primaryCurves.AsReadOnly();
            _secondaryCurves = null;
            if (secondaryCurves != null)
                _secondaryCurves = secondaryCurves.AsReadOnly();

            // With no secondary list this compares the primaries with themselves and passes;
            // otherwise the lengths must match, so 3 primaries and 4 secondaries throw.
            if (PrimaryCurves.Count() != SecondaryCurves.Count())
                throw new ArgumentOutOfRangeException(nameof(primaryCurves));
        }

        public IEnumerable<PlotCurveModel> PlotCurves => Curves.Cast<PlotCurveModel>();

        public IEnumerable<ICurveModel> PrimaryCurves => _primaryCurves;

        public IEnumerable<ICurveModel> SecondaryCurves => _secondaryCurves ?? _primaryCurves;

        public List<PlotCurveModel> GetMatchingPlotCurves(List<ICurveModel> curves)
        {
            // Keeps a plot curve only when both of its curves are in the given list, so a pair
            // with one curve outside the list is dropped.
            return PlotCurves.Where(plotCurve => curves.Contains(plotCurve.FirstCurve) && curves.Contains(plotCurve.SecondCurve)).ToList();
        }

        private static IEnumerable<PlotCurveModel> CalculatePlotCurves(List<ICurveModel> primaryCurvesIn, List<ICurveModel> secondaryCurvesIn, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var newCurveModels = new List<PlotCurveModel>();

            var primaryCurves = primaryCurvesIn.ToList();
            var secondaryCurves = secondaryCurvesIn?.ToList();
            // Index i pairs primaryCurves[i] with secondaryCurves[i], so the secondary list must
            // be at least as long as the primary one.
            for (var i = 0; i < primaryCurves.Count; i++)
                newCurveModels.Add(secondaryCurves == null ? new PlotCurveModel(primaryCurves[i], null, variableAndResponseInjectionProvider) : new PlotCurveModel(primaryCurves[i], secondaryCurves[i], variableAndResponseInjectionProvider));

            return newCurveModels;
        }
    }
}
