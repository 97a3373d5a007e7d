/*
 * Presents a solvent-corrected view of an existing curve. Cycle, axis, chip, immobilization, step,
 * injection and concentration data pass straight through to the wrapped model. Origin, key, report
 * points and XY values come from the corrected data given at construction.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    public class SolventCorrectedCurveDataModel : ICurveDataModel
    {
        private readonly ICurveDataModel _original;
        private readonly XyPair _xyPair;
        private readonly List<ReportPointDataModel> _reportPoints;

        public SolventCorrectedCurveDataModel([NotNull] ICurveDataModel original, XyPair xyPair, [NotNull]List<ReportPointDataModel> reportPoints)
        {
            _original = original;
            _xyPair = xyPair;
            _reportPoints = reportPoints;

            // The origin keeps the original flow cell but switches the sensorgram type to Corr.
            CurveOrigin = original.CurveOrigin.WithType(SensorgramType.Corr, _original.CurveOrigin.FlowCell);
        }

        public CycleModel Cycle => _original.Cycle;

        public CurveOrigin CurveOrigin { get; }

        public Axis Axis => _original.Axis;

        /// <summary>
        /// The key is rebuilt on each access from the original key's string plus " corr", so it
        /// stays distinct from the wrapped curve's key.
        /// </summary>
        public IKey CurveKey => new StringKey(_original.CurveKey.AsString() + " corr");

        public Guid ChipId => _original.ChipId;

        public ImmobilizationDataModel ImmobilizationDataModel => _original.ImmobilizationDataModel;

        /// <summary>
        /// The list passed to the constructor is returned as is, so additions made through this
        /// property land in the caller's list.
        /// </summary>
        public ICollection<ReportPointDataModel> ReportPoints => _reportPoints;

        public string StepName => _original.StepName;

        public List<IInjectionModel> InjectionModels => _original.InjectionModels;

        public ConcentrationUnitDataModelType ConcentrationUnitDataModel => _original.ConcentrationUnitDataModel;

        public CycleDataModel.StepPurposeDataModelType StepPurpose => _original.StepPurpose;

        public XyValues XyValues
        {
            get
            {
                // New arrays are built and copied on every read, so editing the returned values
                // does not write into these arrays of the pair.
                var xValues = new float[_xyPair.XValues().Length];
                var yValues = new double[_xyPair.YValues().Length];
                Array.Copy(_xyPair.XValues(), xValues, _xyPair.XValues().Length);
                Array.Copy(_xyPair.YValues(), yValues, _xyPair.YValues().Length);

                return new XyValues(xValues, yValues);
            }
        }
    }
}
