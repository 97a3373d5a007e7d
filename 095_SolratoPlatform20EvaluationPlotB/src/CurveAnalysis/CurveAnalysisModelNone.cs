/*
 * Represents the state with no curve analysis: an empty entity, an empty group list and two tables
 * with empty column sets, so base-class queries return null or None and updates reach no group.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public class CurveAnalysisModelNone: CurveAnalysisModelBase
    {
        public CurveAnalysisModelNone() : 
            base(new CurveAnalysisModelEntity())
        {
            Groups = new List<CurveAnalysisGroupModelBase>();
            ResultTable = new CurveAnalysisTableModel(new ColumnsEntity());
            SettingsTable = new CurveAnalysisTableModel(new ColumnsEntity());
        }
    }
}
