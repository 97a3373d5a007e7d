/*
 * Builds keys for kinetics and affinity curves and uses them to find the blanks that match a
 * curve. UpdateBlankDefinitionFinder clears the inherited finder and registers two groups:
 * zero-concentration samples from the filtered curves and blank controls from the included curves.
 * Registration keys and lookup keys come from the same chain. The response injection chosen by the
 * injection provider supplies the solution, sub-injection contact times, ligand name and ABA
 * flanking solution. These are combined with step purpose, sensorgram type, flow cell and
 * temperature. GetBlankDefinitions reads only what the finder held after the last update call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.BlankDefinitionFindingKineticsAffinity;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionModel : BlankSubtractionModelBase
    {
        /// <summary>
        /// Source of zero-concentration sample candidates; only its filtered curves are considered.
        /// </summary>
        private readonly CurveFilterModel _curveFilterModel;
        /// <summary>
        /// Source of blank control candidates, taken from its included curves.
        /// </summary>
        private readonly IEvaluationCurveProvider _curveProvider;
        /// <summary>
        /// Handed to each CurveModel built around a blank control curve.
        /// </summary>
        private readonly MarkerModel _markerModel;
        /// <summary>
        /// Decides which injection of a curve counts as the response injection for every key part
        /// and classification below.
        /// </summary>
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        public KineticsAffinityBlankSubtractionModel(
           CurveFilterModel curveFilterModel, IEvaluationCurveProvider curveProvider, MarkerModel markerModel, 
           VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, 
           BlankDefinitionFinderKineticsAffinity blankDefinitionFinderKineticsAffinity)
        {
            _curveFilterModel = curveFilterModel;
            _curveProvider = curveProvider;
            _markerModel = markerModel;
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            // The finder is held by the base class; this model fills and queries it but does not
            // build it itself.
            BlankDefinitionFinder = blankDefinitionFinderKineticsAffinity;
        }

        /// <summary>
        /// Builds the finder that callers pass to the constructor.
        /// </summary>
        public static BlankDefinitionFinderKineticsAffinity CreateBlankDefinitionFinderKineticsAffinity()
        {
            return new BlankDefinitionFinderKineticsAffinity(8);
        }

        public KineticsAffinityBlankSubtractionSettings CreateDefaultSettings()
        {
            // The entity defaults set search-scope mode and keep-within-ligand on; the shared part
            // then copies the base class defaults.
            var settings = KineticsAffinityBlankSubtractionSettings.Create(KineticsAffinityBlankSubtractionSettings.CreateDefaultEntity());
            settings.BlankSubtractionSettings.CopyFrom(base.CreateDefaultSettings());
            return settings;
        }

        public void UpdateBlankDefinitionFinder()
        {
            // Clearing first means repeated calls rebuild the registrations instead of adding the
            // same curves again.
            BlankDefinitionFinder.Clear();
            // Zero-concentration samples are registered under a SampleWithZeroConcentration type
            // key, while blank controls below get a BlankControl type key built from the same kind
            // of curve data.
            var curvesForSample = GetCurvesRelevantForZeroConcentrationSubtraction();
            foreach (var curveModel in curvesForSample)
            {
                var runs = curveModel.CurveOrigin.RunNumber;
                var fcs = curveModel.CurveOrigin.FlowChannel;
                var cycles = curveModel.CurveOrigin.CycleNumber;
                var blankDefinitionKineticsAffinityKey = GetZeroConcBlankDefinitionKineticsAffinityKey(curveModel);
                var curveDefinitionCurve = new BlankDefinitionCurve(runs, fcs, cycles, blankDefinitionKineticsAffinityKey, curveModel);
                BlankDefinitionFinder.AddBlankDefinition(curveDefinitionCurve);
            }

            var blankControlCurves = GetBlankControlCurves();
            foreach (var curveModel in blankControlCurves)
            {
                var runs = curveModel.CurveOrigin.RunNumber;
                var fcs = curveModel.CurveOrigin.FlowChannel;
                var cycles = curveModel.CurveOrigin.CycleNumber;
                var blankDefinitionKineticsAffinityKey = GetBlankControlBlankDefinitionKineticsAffinityKey(curveModel);
                var curveDefinitionCurve = new BlankDefinitionCurve(runs, fcs, cycles, blankDefinitionKineticsAffinityKey, curveModel);
                BlankDefinitionFinder.AddBlankDefinition(curveDefinitionCurve);
            }
        }

        /// <summary>
        /// The mode selects the lookup: same-solution blanks within the run and flow channel,
        /// blanks within the configured search dimension and scope, or an empty result. The curve
        /// itself is not null-checked here; a null curve fails when its origin is read.
        /// </summary>
        public BlankDefinitionFinderResult GetBlankDefinitions(KineticsAffinityBlankSubtractionSettings settings, ICurveModel curve)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            switch (settings.BlankSubtractionMode)
            {
                case BlankSubtractionMode.SubtractSameSolutionBlanks:
                    return GetAllBlankDefinitions(curve);
                case BlankSubtractionMode.SubtractBlanksInSearchScope:
                    return GetBlankDefinitionsInSearchScope(settings, curve);
                case BlankSubtractionMode.NoSubtraction:
                    return new BlankDefinitionFinderResult();
                default:
                    // Any mode outside the three handled ones throws instead of returning an empty
                    // result.
                    throw new NotSupportedException("Subtract manual selected blanks not yet supported");
            }

        }

        /// <summary>
        /// The cycle number is not part of this lookup, unlike the search-scope path below.
        /// </summary>
        private BlankDefinitionFinderResult GetAllBlankDefinitions(ICurveModel curve)
        {
            var runs = curve.CurveOrigin.RunNumber;
            var fcs = curve.CurveOrigin.FlowChannel;
            var blankDefinitionKineticsAffinityKey = GetZeroConcBlankDefinitionKineticsAffinityKey(curve);
            return BlankDefinitionFinder.FindAllBlankDefinitionsWithinChannel(runs, fcs, blankDefinitionKineticsAffinityKey);
        }

        private BlankDefinitionFinderResult GetBlankDefinitionsInSearchScope(KineticsAffinityBlankSubtractionSettings settings, ICurveModel curve)
        {
            var runs = curve.CurveOrigin.RunNumber;
            var fcs = curve.CurveOrigin.FlowChannel;
            var cycles = curve.CurveOrigin.CycleNumber;
            // The lookup key is always built with the zero-concentration type key, whatever kind
            // of blank is being sought.
            var blankDefinitionKineticsAffinityKey = GetZeroConcBlankDefinitionKineticsAffinityKey(curve);
            // IgnoreLigand is set to the inverse of IsKeepWithinLigand on a freshly built key, so
            // keys already registered in the finder are unaffected.
            blankDefinitionKineticsAffinityKey.IgnoreLigand = !settings.IsKeepWithinLigand;
            return BlankDefinitionFinder.FindBlankDefinition(runs, fcs, cycles, blankDefinitionKineticsAffinityKey, 
                settings.BlankSubtractionSettings.SelectedBlankDefinitionSearchDimension, settings.BlankSubtractionSettings.SelectedBlankDefinitionSearchScope);
        }

        /// <summary>
        /// Combines the blank type, step purpose, sensorgram type, flow cell, injection lengths and
        /// response-injection solution into one key. Only BlankControl and
        /// SampleWithZeroConcentration are accepted. None and NegativeControl throw
        /// ArgumentException.
        /// </summary>
        private BlankDefinitionInjectionKey GetBlankDefinitionInjectionKey(ICurveModel curveModel, BlankDefinitionTypes blankDefinitionType)
        {

            var stepPurposeDataModelType = curveModel.CurveOrigin.AnalysisStepPurpose;
            var sensorgramType = curveModel.CurveOrigin.SensorgramType;
            var flowCellType = curveModel.CurveOrigin.FlowCell;
            var injectionLengthKey = GetInjectionLengthKey(curveModel);
            var solution = GetSolution(curveModel);
            BlankDefinitionTypeKey typeKey;
            switch (blankDefinitionType)
            {
                case BlankDefinitionTypes.None:
                case BlankDefinitionTypes.NegativeControl:
                    throw new ArgumentException("Not handled blank definition type.");
                case BlankDefinitionTypes.BlankControl:
                    typeKey = BlankDefinitionTypeKey.CreateBlankControlKey(solution);
                    break;
                case BlankDefinitionTypes.SampleWithZeroConcentration:
                    typeKey = BlankDefinitionTypeKey.CreateSampleWithZeroConcentrationKey(solution);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("blankDefinitionType", blankDefinitionType, null);
            }
            return new BlankDefinitionInjectionKey(typeKey, stepPurposeDataModelType, sensorgramType, flowCellType, injectionLengthKey);
        }

        private string GetSolution(ICurveModel curveModel)
        {
            // For a dual injection the solution of its A part is used; any other injection type
            // derives the solution from its type pattern. That fallback looks up the response
            // injection a second time.
            var firstInjection = _variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections) as IInjectionModelDual;
            if (firstInjection != null)
                return firstInjection.A.Solution;

            return _variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections).SolutionFromTypePattern();
        }

        private InjectionLengthKey GetInjectionLengthKey(ICurveModel curve)
        {
            var responseInjection = _variableAndResponseInjectionProvider.ResponseInjection(curve.Injections);
            var indexedSubInjections = responseInjection.SubInjections(SubInjectionFilter.All);
            // A null sub-injection list gives a null length key instead of an exception. An empty
            // list reaches the InjectionLengthKey constructor and throws ArgumentException.
            if (indexedSubInjections == null)
            {
                return null;
            }

            return new InjectionLengthKey(indexedSubInjections);
        }

        private BlankDefinitionKineticsAffinityKey GetZeroConcBlankDefinitionKineticsAffinityKey(ICurveModel curveModel)
        {
            var injectionLengthKey = GetBlankDefinitionInjectionKey(curveModel, BlankDefinitionTypes.SampleWithZeroConcentration);
            return CreateBlankDefinitionKineticsAffinityKey(curveModel, injectionLengthKey);
        }

        private BlankDefinitionKineticsAffinityKey GetBlankControlBlankDefinitionKineticsAffinityKey(ICurveModel curveModel)
        {
            var injectionLengthKey = GetBlankDefinitionInjectionKey(curveModel, BlankDefinitionTypes.BlankControl);
            return CreateBlankDefinitionKineticsAffinityKey(curveModel, injectionLengthKey);
        }

        private BlankDefinitionKineticsAffinityKey CreateBlankDefinitionKineticsAffinityKey(ICurveModel curveModel, BlankDefinitionInjectionKey blankDefinitionInjectionKey)
        {
            var abaFlankingSolution = GetAbaFlankingSolution(curveModel);
            var stepPurposeDataModelType = curveModel.CurveOrigin.AnalysisStepPurpose;

            // The step purpose appears both inside the injection key and again here; the ligand
            // name comes from the provider, based on the curve's ligand model.
            return new BlankDefinitionKineticsAffinityKey(blankDefinitionInjectionKey, stepPurposeDataModelType,
                _variableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(curveModel.LigandModel),
				 abaFlankingSolution, curveModel.CurveOrigin.Temperature);
        }

        private string GetAbaFlankingSolution(ICurveModel curveModel)
        {
            var injection = _variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections) as IInjectionModelAba;
            // Non-ABA injections and a null flanking value both give an empty string, so those
            // curves share the same flanking part of the key.
            return injection?.AbaFlankingSolution ?? string.Empty;
        }

        private IEnumerable<ICurveModel> GetCurvesRelevantForZeroConcentrationSubtraction()
        {
            var allCurves = _curveFilterModel.FilteredCurves;
            // The filter is deferred and runs when the update loop enumerates it, so an
            // unsupported injection type throws at that point.
            var curvesForSample = allCurves.Where(curve => IsConcentrationZeroInject(curve));
            return curvesForSample;
        }

        private bool IsConcentrationZeroInject(ICurveModel curve)
        {
            var responseInjection = _variableAndResponseInjectionProvider.ResponseInjection(curve.Injections);
            // The cases are tried in order, so an injection implementing more than one of these
            // interfaces is classified by the first match. A dual injection is judged by its A
            // part, and any other type throws.
            switch (responseInjection)
            {
                case IInjectionModelAba injectionAba:
                    return injectionAba.IsConcentrationZeroInject;
                                        
                case IInjectionModelCommon injectionCommon:
                    return injectionCommon.IsConcentrationZeroInject;

                case IInjectionModelDual injectionDual:                   
                    return injectionDual.A.IsConcentrationZeroInject;

                default:
                    throw new ArgumentOutOfRangeException("curve", "Invalid response injection type.");
            }
        }

        private IEnumerable<ICurveModel> GetBlankControlCurves()
        {
            var allCurves = _curveProvider.IncludedCurves;            
            // Sorting by cycle number fixes the order in which blank controls are registered. Each
            // enumeration wraps the curves in new CurveModel objects, and the control-type filter
            // runs on those wrappers.
            var allCurveModels = allCurves.OrderBy(c => c.CurveOrigin.CycleNumber)
                .Select(c => new CurveModel(c, _markerModel))
                .Where(c => GetControlType(c) == ControlDataModelType.BlankControl);   
            return allCurveModels;
        }

        private ControlDataModelType GetControlType(CurveModel curve)
        {
            var responseInjection = _variableAndResponseInjectionProvider.ResponseInjection(curve.Injections);
            // Same dispatch order as IsConcentrationZeroInject: ABA, then common, then the A part
            // of a dual injection; other types throw.
            switch (responseInjection)
            {
                case IInjectionModelAba injectionAba:
                    return injectionAba.ControlType;
                    
                case IInjectionModelCommon injectionCommon:
                    return injectionCommon.ControlType;

                case IInjectionModelDual injectionDual:
                    return injectionDual.A.ControlType;
                                        
                default:
                    throw new ArgumentOutOfRangeException("curve", "Invalid response injection type.");
            }
        }
    }
}
