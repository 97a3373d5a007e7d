/*
 * Names a group of Ec50 results. The constructor starts the name as an empty string and the list
 * as empty, never null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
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
