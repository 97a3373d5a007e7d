/*
 * Named list of EC50 results. The constructor sets an empty name and an empty list, so a new group
 * has no null members.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50GroupEntity
    {
        public string Name { get; set; }

        public List<Ec50ResultModelEntity> Results{ get; set; }

        public Ec50GroupEntity()
        {
            Name = "";
            Results = new List<Ec50ResultModelEntity>();
        }
    }
}
