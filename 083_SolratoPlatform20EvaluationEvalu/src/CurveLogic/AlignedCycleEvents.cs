/*
 * Wraps a copy of another event set so that every event read through Values is shifted by the x
 * alignment of one curve. The alignment is looked up while enumerating and is not stored, so an
 * alignment change shows up on the next read.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class AlignedCycleEvents : CycleEvents
    {
        private readonly AlignmentsModel _alignmentsModel;
        private readonly ICurveModel _curveModel;

        /// <summary>
        /// The XAlignment getter runs once per event during each enumeration, so the shift always
        /// uses the current AlignmentsModel state.
        /// </summary>
        public override IEnumerable<CycleEventModel> Values => base.Values.Select(e => e.WithXAlignment(XAlignment));

        private float XAlignment => _alignmentsModel.GetXAlignment(_curveModel);

        public AlignedCycleEvents(CycleEvents cycleEvents, AlignmentsModel alignmentsModel, ICurveModel curveModel)
            : base(cycleEvents)
        {
            _alignmentsModel = alignmentsModel;
            _curveModel = curveModel;
        }
    }
}
