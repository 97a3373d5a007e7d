/*
 * Named group of EC50 results. The constructor sets an empty name and an empty list, so code can
 * append results to a new group without null checks.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50GroupEntity
    {
        public Ec50GroupEntity()
        {
            Name = "";
            Results = new List<Ec50ResultModelEntity>();
        }

        public string Name { get; set; }
        public List<Ec50ResultModelEntity> Results { get; set; }
    }
}
