/*
 * One solvent correction curve, located by run Guid, cycle, flow cell and channel, with an
 * inclusion flag and the indexes of excluded points.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SolventCorrection
{
    public class SolventCorrectionCurveEntity
    {
        public bool IsIncluded { get; set; }

        public int Cycle { get; set; }

        public FlowCellEntity FlowCell { get; set; }

        public int Channel { get; set; }

        public Guid RunGuid { get; set; }

        public int[] ExcludedPointIndexes { get; set; }
    }
}
