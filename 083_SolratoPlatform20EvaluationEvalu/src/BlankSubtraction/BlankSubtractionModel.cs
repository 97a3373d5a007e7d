/*
 * Builds the set of blank definitions used for blank subtraction from the curves the curve
 * provider currently includes. Each included curve is wrapped in a CurveModel together with the
 * marker model and ordered by cycle number. It is then sorted into one of three kinds through the
 * injection that the blank injection provider picks for blank subtraction: negative control, blank
 * control, or sample with zero concentration. Each match gets a key built from its curve origin,
 * plus the solution and concentration where that kind needs them, and a BlankDefinitionCurve is
 * added to BlankDefinitionFinder. UpdateBlankDefinitionFinder clears the finder first, so every
 * call rebuilds it; the constructor runs it once.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction
{
    public class BlankSubtractionModel : BlankSubtractionModelBase
    {
        private readonly IEvaluationCurveProvider _curveProvider;
        private readonly IBlankInjectionProvider _blankInjectionProvider;
        private readonly MarkerModel _markerModel;

        /// <summary>
        /// Read again from the provider on each access, so a changed A/B selection takes effect at
        /// the next rebuild without creating a new model.
        /// </summary>
        private NamedSubInjectionType NamedSubInjection => _blankInjectionProvider.NamedSubInjectionForSelectedBlankSubtractionInjection;

        public BlankSubtractionModel(IEvaluationCurveProvider curveProvider, MarkerModel markerModel, IBlankInjectionProvider blankInjectionProvider)
        {
            _curveProvider = curveProvider;
            _blankInjectionProvider = blankInjectionProvider;
            _markerModel = markerModel;
            InitializeBlankDefinitionFinder();
        }

        public BlankSubtractionSettings CreateDefaultSettings()
        {
            // Returns the base class's default settings unchanged.
            return base.CreateDefaultSettings();
        }

        private void InitializeBlankDefinitionFinder()
        {
            // The finder is created and filled at construction; later refreshes reuse this
            // instance and empty it through Clear.
            BlankDefinitionFinder = new BlankDefinitionFinder(8);
            UpdateBlankDefinitionFinder();
        }

        /// <summary>
        /// Should be called every time the _curveProvider content changes
        /// Or the marker model has changed on the curves
        /// </summary>
        public void UpdateBlankDefinitionFinder()
        {
            // Because the finder is cleared first, each call replaces its content; without this, a
            // second call would add every curve again as a duplicate definition.
            BlankDefinitionFinder.Clear();

            //Negative control
            foreach (var curve in GetNegativeControlCurves())
            {
                // The filter in GetNegativeControlCurves called this same lookup, so a curve that
                // reaches this point has a non-null injection.
                var injectionModel = GetNegativeControlInjectDataOfCurve(curve);
                var solution = injectionModel.SolutionFromTypePattern(NamedSubInjection);
                // A missing concentration is keyed as 0.
                var concentration = injectionModel.UniqueConcentration ?? 0;
                // Dual injections go to a helper that builds a key for each sub-injection, A and
                // B, with a suffix on its solution.
                var injectionModelDual = injectionModel as IInjectionModelDual;
                if (injectionModelDual != null)
                    AddNegativeControlBlankDefinitionForDual(injectionModelDual, curve);
                else
                    AddNegativeControlBlankDefinition(solution, concentration, curve);
            }

            //Blank control
            foreach (var curve in GetBlankControlCurves())
            {
                var injectionModel = GetBlankControlInjectDataOfCurve(curve);
                var solution = injectionModel.SolutionFromTypePattern(NamedSubInjection);
                var injectionModelDual = injectionModel as IInjectionModelDual;
                // For dual injections only the selected sub-injection is passed on and checked.
                if (injectionModelDual != null)
                    AddBlankControlBlankDefinitionForDual(injectionModelDual, NamedSubInjection, curve);
                else
                    AddBlankControlBlankDefinition(solution, curve);
            }

            //Sample with zero concentration
            foreach (var curve in GetZeroConcentrationCurves())
                AddZeroConcentrationBlankDefinition(curve);
        }

        private void AddNegativeControlBlankDefinition(string solution, double concentration, ICurveModel curveModel)
        {
            var analysisStepPurpose = curveModel.CurveOrigin.AnalysisStepPurpose;
            var flowCell = curveModel.CurveOrigin.FlowCell;
            var sensorgramType = curveModel.CurveOrigin.SensorgramType;
            // The concentration is narrowed to float for the key, so values that differ only
            // beyond float precision produce the same key.
            var blankDefinitionKey = BlankDefinitionKey.CreateNegativeControlKey(analysisStepPurpose, sensorgramType, flowCell, solution, (float)concentration);
            AddBlankDefinition(curveModel, blankDefinitionKey);
        }

        private void AddBlankControlBlankDefinition(string solution, ICurveModel curveModel)
        {
            var analysisStepPurpose = curveModel.CurveOrigin.AnalysisStepPurpose;
            var flowCell = curveModel.CurveOrigin.FlowCell;
            var sensorgramType = curveModel.CurveOrigin.SensorgramType;
            var blankDefinitionKey = BlankDefinitionKey.CreateBlankControlKey(analysisStepPurpose, sensorgramType, flowCell, solution);
            AddBlankDefinition(curveModel, blankDefinitionKey);
        }

        private void AddZeroConcentrationBlankDefinition(ICurveModel curveModel)
        {
            var analysisStepPurpose = curveModel.CurveOrigin.AnalysisStepPurpose;
            var flowCell = curveModel.CurveOrigin.FlowCell;
            var sensorgramType = curveModel.CurveOrigin.SensorgramType;
            var blankDefinitionKey = BlankDefinitionKey.CreateSampleWithZeroConcentrationKey(analysisStepPurpose, sensorgramType, flowCell);
            AddBlankDefinition(curveModel, blankDefinitionKey);
        }

        /// <summary>
        /// All three kinds end up here: the curve is placed by run number, with flow channel as the
        /// column and cycle number as the row.
        /// </summary>
        private void AddBlankDefinition(ICurveModel curveModel, BlankDefinitionKey blankDefinitionKey)
        {
            var analysisRunNumber = curveModel.CurveOrigin.RunNumber;
            var colIndex = curveModel.CurveOrigin.FlowChannel;
            var rowIndex = curveModel.CurveOrigin.CycleNumber;
            var blankDefinitionCurve = new BlankDefinitionCurve(analysisRunNumber, colIndex, rowIndex, 
                blankDefinitionKey, curveModel);
            BlankDefinitionFinder.AddBlankDefinition(blankDefinitionCurve);
        }

        private void AddNegativeControlBlankDefinitionForDual(IInjectionModelDual injectionModelDual, ICurveModel curveModel)
        {
            // The suffixes keep the two sub-injections apart, so a solution named "Buffer" in both
            // A and B gives the keys "Buffer (A)" and "Buffer (B)".
            const string subInjectionTargetA = " (A)";
            const string subInjectionTargetB = " (B)";

            // A and B are checked independently, so one dual curve can add two negative-control
            // definitions, whichever sub-injection is selected.
            if (injectionModelDual.A.IsNegativeControlInject)
            {
                var solution = injectionModelDual.A.Solution + subInjectionTargetA;
                var concentration = injectionModelDual.A.Concentration ?? 0;
                AddNegativeControlBlankDefinition(solution, concentration, curveModel);
            }
            if (injectionModelDual.B.IsNegativeControlInject)
            {
                var solution = injectionModelDual.B.Solution + subInjectionTargetB;
                var concentration = injectionModelDual.B.Concentration ?? 0;
                AddNegativeControlBlankDefinition(solution, concentration, curveModel);
            }
        }

        private void AddBlankControlBlankDefinitionForDual(IInjectionModelDual injectionModelDual, NamedSubInjectionType namedSubInjectionType, ICurveModel curveModel)
        {
            const string subInjectionTargetA = " (A)";
            const string subInjectionTargetB = " (B)";
            
            // Only the selected sub-injection is considered, so at most one definition is added;
            // none is added if that sub-injection is not a blank control.
            if (namedSubInjectionType == NamedSubInjectionType.A && injectionModelDual.A.IsBlankControlInject)
            {
                var solution = injectionModelDual.A.Solution + subInjectionTargetA;
                AddBlankControlBlankDefinition(solution, curveModel);
            }
            else if (namedSubInjectionType == NamedSubInjectionType.B && injectionModelDual.B.IsBlankControlInject)
            {
                var solution = injectionModelDual.B.Solution + subInjectionTargetB;
                AddBlankControlBlankDefinition(solution, curveModel);
            }
        }

        private IEnumerable<ICurveModel> GetNegativeControlCurves()
        {
            // The query is deferred, so it reads the provider's curves when
            // UpdateBlankDefinitionFinder enumerates it; OrderBy is stable, so curves with the
            // same cycle number keep the provider's order.
            return _curveProvider.IncludedCurves.OrderBy(c => c.CurveOrigin.CycleNumber)
                .Select(c => new CurveModel(c, _markerModel))
                .Where(c =>
                {
                    return GetNegativeControlInjectDataOfCurve(c) != null;
                });
        }

        private IEnumerable<ICurveModel> GetBlankControlCurves()
        {
            return _curveProvider.IncludedCurves.OrderBy(c => c.CurveOrigin.CycleNumber)
                .Select(c => new CurveModel(c, _markerModel))
                .Where(c =>
                {
                    return GetBlankControlInjectDataOfCurve(c) != null;
                });
        }

        private IEnumerable<ICurveModel> GetZeroConcentrationCurves()
        {
            return _curveProvider.IncludedCurves.OrderBy(c => c.CurveOrigin.CycleNumber)
                .Select(c => new CurveModel(c, _markerModel))
                .Where(curveModel => _blankInjectionProvider.BlankSubtractionInjection(curveModel.Injections)?.IsConcentrationZeroInjectFromTypePattern(NamedSubInjection) == true);
        }

        private IInjectionModel GetNegativeControlInjectDataOfCurve(ICurveModel curve)
        {
            // A null result means "not this control type"; both curve filters and the loops in
            // UpdateBlankDefinitionFinder rely on it.
            var blankSubtractionInjectionData = _blankInjectionProvider.BlankSubtractionInjection(curve.Injections);
            if (blankSubtractionInjectionData == null)
                return null;
            return IsControlType(blankSubtractionInjectionData, NamedSubInjection, ControlDataModelType.NegativeControl)
                ? blankSubtractionInjectionData
                : null;
        }

        private IInjectionModel GetBlankControlInjectDataOfCurve(ICurveModel curve)
        {
            var blankSubtractionInjectionData = _blankInjectionProvider.BlankSubtractionInjection(curve.Injections);
            if (blankSubtractionInjectionData == null)
                return null;
            return IsControlType(blankSubtractionInjectionData, NamedSubInjection, ControlDataModelType.BlankControl) 
                ? blankSubtractionInjectionData
                : null;
        }

        /// <summary>
        /// Common and Aba injections compare their own control type, while dual injections compare
        /// only the named sub-injection's type. Cases are tried in order, so a type that implements
        /// several interfaces matches the first one listed. Any other injection type throws an
        /// ArgumentException, and that exception leaves UpdateBlankDefinitionFinder.
        /// </summary>
        private static bool IsControlType(IInjectionModel injectionModel, NamedSubInjectionType namedSubInjection, ControlDataModelType controlType)
        {
            switch (injectionModel)
            {
                case IInjectionModelAba injectionModelAba: return injectionModelAba.ControlType == controlType;
                case IInjectionModelCommon injectionModelCommon: return injectionModelCommon.ControlType == controlType;
                case IInjectionModelDual injectionModelDual: return injectionModelDual.SubInjectionData(namedSubInjection).ControlType == controlType;
            }
            throw new ArgumentException("Injection type not supported.", nameof(injectionModel));
        }
    }
}
