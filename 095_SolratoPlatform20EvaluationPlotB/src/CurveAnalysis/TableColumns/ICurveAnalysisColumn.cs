/*
 * A curve analysis table column. It reads a cell for a row, writes a double with SetValueFor
 * returning a bool, orders two cell values with Compare, and reports numeric status, entity and
 * format.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public interface ICurveAnalysisColumn
    {
        bool IsNumeric { get; }
        CurveSourceEntity Entity { get; }
        ValueFormatType ValueFormatType { get; }
        object ValueFor(ICurveAnalysisPointSource row);
        bool SetValueFor(ICurveAnalysisPointSource row, double value);
        int Compare(object x, object y);
    }
}
