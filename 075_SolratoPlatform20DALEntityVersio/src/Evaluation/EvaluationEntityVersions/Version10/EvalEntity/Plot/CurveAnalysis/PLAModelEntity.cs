/*
 * Holds a normalize flag and the list of groups; the list stays null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurveAnalysis
{
    public class PLAModelEntity
    {
        public bool Normalize { get; set; }
        public List<PLAGroupEntity> Groups { get; set; }
    }
}
