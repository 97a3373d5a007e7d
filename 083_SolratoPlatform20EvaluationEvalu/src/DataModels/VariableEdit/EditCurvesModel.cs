/*
 * Presents edits for a list of curves. Run, cycle, channel and step come from the first curve
 * only, while the injection list merges the injections of all curves without repeats. Injection
 * edits are fetched from the first curve that has the requested injection.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    /// <summary>
    /// Presentation model for edits to one or more curves from the same Run.
    /// </summary>
    public class EditCurvesModel
    {
        private readonly List<EditableCurveDataModel> _curves;

        /// <summary>
        /// First throws InvalidOperationException on an empty list, so every property that goes
        /// through Data needs at least one curve.
        /// </summary>
        private EditableCurveDataModel Data => _curves.First();

        public IList<IInjectionModel> InjectionModels { get; private set; }

        public string RunNumber => Data.CurveOrigin.RunNumber.ToString(CultureInfo.InvariantCulture);

        public string CycleNumber => Data.CurveOrigin.CycleNumber.ToString(CultureInfo.InvariantCulture);

        public string FlowChannel => Data.CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture);

        public CycleDataModel.StepPurposeDataModelType StepPurpose => Data.StepPurpose;

        public EditableStepDataModel Step => Data.Step;

        public string StepName => Data.StepName;

        public Guid RunId => Data.CurveOrigin.RunId;

        internal EditCurvesModel(List<EditableCurveDataModel> curves)
        {
            _curves = curves;
            // GroupBy keeps each key in the order it first appears. For example, if curve one has
            // injections X and Y and curve two has Y and Z, the result is X, Y, Z. AsReadOnly
            // makes the exposed list reject changes.
            InjectionModels = _curves.SelectMany(c => c.InjectionModels) //Gather all curves' injections
                                     .GroupBy(inj => inj.InjectionTypeAndIndexModel) // Filter away doublets
                                     .Select(injects => injects.First()) // Those are equal, so pick the first
                                     .ToList().AsReadOnly();
        }

        public bool Contains(ICurveDataModel curve)
        {
            return _curves.Contains(curve);
        }

        public InjectionEdits InjectionEdits(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
        {
            // Throws InvalidOperationException when no curve has the injection.
            return _curves.First(c => c.HaveInject(injectionTypeAndIndexAndSubIndex)).InjectionEdits(injectionTypeAndIndexAndSubIndex);
        }
    }
}
