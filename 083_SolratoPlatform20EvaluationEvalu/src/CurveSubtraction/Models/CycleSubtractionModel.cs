/*
 * Keeps which cycle is chosen for cycle subtraction and finds the matching curve in that cycle.
 * The selected key lives on the persisted CycleSubtractionEntity. The list of selectable cycles is
 * built lazily from the data provider and cached until ClearCycleChoiceModels discards it together
 * with the selection. Reading CycleChoiceModels can itself set the selection to the first choice
 * when no key is stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public class CycleSubtractionModel
    {
        private readonly ICycleSubtractionDataProvider _cycleSubtractionDataProvider;
        private List<CycleChoiceModel> _cycleChoiceModels;

        private CycleSubtractionEntity Entity { get; }

        private MarkerModel MarkerModel { get; }

        public string SelectedSubtractionCycleKey
        {
            get => Entity.SelectedSubtractionCycleKey;
            set => Entity.SelectedSubtractionCycleKey = value;
        }

        /// <summary>
        /// Null when no key is stored; otherwise Single throws unless exactly one ordered cycle
        /// matches the key.
        /// </summary>
        public CycleModel SelectedSubtractionCycle
        {
            get
            {
                if (!string.IsNullOrEmpty(SelectedSubtractionCycleKey))
                {
                    return Cycles.Single(c => c.CycleKey.Equals(SelectedSubtractionCycleKey));
                }

                return null;
            }
        }

        private IEnumerable<CycleModel> Cycles =>
            _cycleSubtractionDataProvider.OrderedCycles;

        public void ClearCycleChoiceModels()
        {
            _cycleChoiceModels = null;
            SelectedSubtractionCycleKey = null;
        }

        public ReadOnlyCollection<CycleChoiceModel> CycleChoiceModels
        {
            get
            {
                if (_cycleChoiceModels == null)
                {
                    _cycleChoiceModels = new List<CycleChoiceModel>();
                    // Only cycles whose step has a purpose other than None are offered. Keys are
                    // written with invariant number formatting, so the stored text does not vary
                    // with the current culture.
                    foreach (CycleModel cycle in _cycleSubtractionDataProvider.OrderedCycles)
                    {
                        if (cycle.Step.Purpose != CycleDataModel.StepPurposeDataModelType.None)
                        {
                            CycleChoiceModel cycleChoice = new CycleChoiceModel()
                            {
                                CycleNumber = cycle.CycleNumber,
                                StepPurpose = cycle.Step.Purpose,
                                CycleKey = cycle.CycleKey.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)
                            };

                            _cycleChoiceModels.Add(cycleChoice);
                        }
                    }

                    // An existing selection is kept even when it is not among the new choices; an
                    // empty choice list leaves the key unset.
                    if (string.IsNullOrEmpty(SelectedSubtractionCycleKey) && _cycleChoiceModels.Count > 0)
                    {
                        SelectedSubtractionCycleKey = _cycleChoiceModels.First().CycleKey;
                    }
                }

                return _cycleChoiceModels.AsReadOnly();
            }
        }

        public CycleSubtractionModel(
            ICycleSubtractionDataProvider cycleSubtractionDataProvider, 
            MarkerModel markerModel,
            CycleSubtractionEntity entity)
        {
            _cycleSubtractionDataProvider = cycleSubtractionDataProvider;
            Entity = entity;
            MarkerModel = markerModel;
        }

        public static CycleSubtractionEntity CreateDefaultEntity()
        {
            return new CycleSubtractionEntity();
        }

        /// <summary>
        /// Picks the curve in the selected cycle with the same flow cell, flow channel and
        /// sensorgram type as the given curve, and wraps it with the shared marker model. Returns
        /// an empty list when nothing matches; SingleOrDefault throws if several curves match.
        /// </summary>
        public List<ICurveModel> GetCycleSubtractionCurves(ICurveModel curve)
        {
            var cycleCurveModel = _cycleSubtractionDataProvider.CreateCurvesInCycleList(SelectedSubtractionCycle)
                .SingleOrDefault(c => c.CurveOrigin.FlowCell == curve.CurveOrigin.FlowCell &&
                                      c.CurveOrigin.FlowChannel == curve.CurveOrigin.FlowChannel &&
                                      c.CurveOrigin.SensorgramType == curve.CurveOrigin.SensorgramType);

            return cycleCurveModel != null ? new List<ICurveModel> {new CurveModel(cycleCurveModel, MarkerModel)} : new List<ICurveModel>();            
        }
    }
}
