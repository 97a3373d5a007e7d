/*
 * Builds a `PlaModel` whose settings groups need it as their table callback. A forwarding callback
 * is created first, handed to the groups, and then connected to the finished model.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
  public static class PlaModelFactory
  {
    public static PlaModel CreatePlaModel(PlaModelEntity entity, IEnumerable<CurveAnalysisGroupData> groups)
    {
      var callback = new UpdateTablesCallback();
      var settingModels = PlaSettingsModelFactory.Create(entity, groups, callback);
      var model = new PlaModel(entity, settingModels);
      callback.ConnectInterfaceToImplementor(model);

      return model;
    }
  }
}
