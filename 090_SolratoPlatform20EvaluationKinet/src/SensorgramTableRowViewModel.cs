/*
 * Row view model for a sensorgram table that exposes a KinCurveModel's origin, injection,
 * subtraction and marker data as display values. Most columns are recomputed from the model on
 * every read. Excluded and AssignedCurveMarkerNames are cached when the row is created and
 * refreshed only through MarkersUpdated, which raises change notifications only when the text
 * actually changes. Equality follows the wrapped model, and the hash code is taken from the model
 * once.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class SensorgramTableRowViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Captured once in the constructor, so the row's hash never changes while it sits in a
        /// hashed collection.
        /// </summary>
        private readonly int _hashCode;
        private string _excluded;
        private string _assignedCurveMarkerNames;
        public KinCurveModel Model { get; private set; }

        public SensorgramTableRowViewModel(KinCurveModel model)
        {
            Model = model;
            _excluded = CreateExcluded();
            _assignedCurveMarkerNames = CreateAssignedCurveMarkerNames();
            _hashCode = model.GetHashCode();
        }
        
        /// <summary>
        /// Read live from the markers, unlike Excluded, which only changes through MarkersUpdated.
        /// </summary>
        public bool Included => Model.Markers.Included;

        public int RunNumber => Model.CurveOrigin.RunNumber;

        public short Cycle => Model.CurveOrigin.CycleNumber;

        public short Channel => Model.CurveOrigin.FlowChannel;

        public string FlowCell => Model.CurveOrigin.FlowCell.ToDisplayName();

        public string SensorgramType => Model.CurveOrigin.SensorgramTypeDisplayName;

        public string CyclePurpose => Model.CurveOrigin.AnalysisStepPurpose.ToDisplayName();

        /// <summary>
        /// Each injection column calls ResponseInjection again on every read; nothing is cached.
        /// </summary>
        public string InjectionType => Model.VariableAndResponseInjectionProvider.ResponseInjection(Model.Injections).InjectionType.ToDisplayName();

        public string ControlType => Model.VariableAndResponseInjectionProvider.ResponseInjection(Model.Injections).ControlTypeFromTypePatternPreferSubInjectionA().ToDisplayName();
        
        public string Solution => Model.VariableAndResponseInjectionProvider.ResponseInjection(Model.Injections).SolutionFromTypePatternPreferSubInjectionA();

        public string PlateIdentity => Model.VariableAndResponseInjectionProvider.ResponseInjection(Model.Injections).PlateIdentityFromTypePatternConcatenateSubInjectionsPreferSubInjectionA();

        public string Position => Model.VariableAndResponseInjectionProvider.ResponseInjection(Model.Injections).PositionFromTypePatternConcatenateSubInjectionsPreferSubInjectionA();

        /// <summary>
        /// Sub-injection concentrations are joined with two spaces, and a null concentration is
        /// passed to the formatter as float.NaN rather than skipped.
        /// </summary>
        public string Concentration => string.Join("  ", Model.VariableAndResponseInjectionProvider.ResponseInjection(Model.Injections).SubInjectionConcentrations.Select(c => Formatter.WithNoRounding(c ?? float.NaN)));

        public string ConcentrationUnit => Model.ConcentrationUnitAsString;

        public string Ligand => Model.VariableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(Model.LigandModel);

        public string Temperature
        {
            get
            {
                // A missing temperature shows as an empty cell; otherwise the value is formatted
                // with no decimals.
                if (!Model.CurveOrigin.Temperature.HasValue)
                {
                    return string.Empty;
                }
                return Formatter.WithNoDecimals(Model.CurveOrigin.Temperature.Value);
            }
        }

        public string Excluded
        {
            get { return _excluded; }
            private set
            {
                if (_excluded != value)
                {
                    _excluded = value;
                    RaisePropertyChanged(() => Excluded);
                }
            }
        }

        public string SubtractedCurves
        {
            get
            {
                // There are three outcomes. No relationships gives an empty string, missing
                // subtraction curves gives "Not subtracted", and otherwise the cycle numbers are
                // sorted ascending, each put in brackets and concatenated with no separator. For
                // example, cycles 7 and 3 give "[3][7]".
                var subtractionCurveRelationships = Model.KinCurveSubtraction.SubtractionCurveRelationships;
                if (subtractionCurveRelationships == null)
                {
                    return string.Empty;
                }
                if (subtractionCurveRelationships.IsMissingSubtractionCurves)
                {
                    return "Not subtracted";
                }
                return string.Concat(subtractionCurveRelationships.SubtractionCurves.OrderBy(i => i.CurveOrigin.CycleNumber)
                    .Select(i => string.Format(System.Globalization.CultureInfo.CurrentCulture, "[{0}]", i.CurveOrigin.CycleNumber)));
            }
        }
        
        private string CreateExcluded()
        {
            // Assigned exclusion names are joined with a comma and a space, and no exclusions give
            // an empty string.
            return string.Join(", ", Model.Markers.AssignedExclusionNames());
        }

        public string AssignedCurveMarkerNames
        {
            get { return _assignedCurveMarkerNames; }
            private set
            {
                if (_assignedCurveMarkerNames != value)
                {
                    _assignedCurveMarkerNames = value;
                    RaisePropertyChanged(() => AssignedCurveMarkerNames);
                }
            }
        }

        private string CreateAssignedCurveMarkerNames()
        {
            return string.Join(", ", Model.Markers.AssignedCurveMarkerNames());
        }

        /// <summary>
        /// Must be called after the model's markers change. Otherwise the two cached columns keep
        /// showing their old text.
        /// </summary>
        public void MarkersUpdated()
        {
            Excluded = CreateExcluded();
            AssignedCurveMarkerNames = CreateAssignedCurveMarkerNames();
        }

        public override bool Equals(object obj)
        {
            // Two rows are equal when they wrap equal models, which matches the hash code taken
            // from the model.
            return obj is SensorgramTableRowViewModel other && Model.Equals(other.Model);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
