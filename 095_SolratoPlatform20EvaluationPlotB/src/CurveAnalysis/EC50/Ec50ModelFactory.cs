/*
 * Builds an Ec50Model by first creating its group models from the entity and the group data, then
 * wrapping both.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    public static class Ec50ModelFactory
    {
        public static Ec50Model CreateEc50Model(Ec50ModelEntity entity, IEnumerable<CurveAnalysisGroupData> groups)
        {
            IReadOnlyCollection<Ec50GroupModel> models = Ec50GroupModelFactory.Create(entity, groups);
            return new Ec50Model(entity, models);
        }
    }
}
