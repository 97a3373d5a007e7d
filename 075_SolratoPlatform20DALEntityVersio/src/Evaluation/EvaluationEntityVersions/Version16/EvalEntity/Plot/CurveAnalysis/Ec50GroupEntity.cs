/*
 * Named group of EC50 results. The constructor sets an empty name and an empty result list, so
 * neither is null for newly built groups.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50GroupEntity
    {
        public string Name { get; set; }
        public List<Ec50ResultModelEntity> Results { get; set; }
        public Ec50GroupEntity()
        {
            Name = "";
            Results = new List<Ec50ResultModelEntity>();
        }
    }
}
