/*
 * Binding level screen calculations. It takes a column (SetColumn returns a bool) and a report
 * point key, gives per group the response for a percent of points above it and counts of all
 * points and points above a response, and returns per-curve marker data, which can be cleared.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using dataModels = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using curvePointSource = Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public interface IBindingLevelScreenCalculator
    {
        bool SetColumn(curvePointSource.ICurvePointSource column);
        void SetCurrentReportPointKey(dataModels.ReportPointDataModelKey reportPointKey);
        double ResponseFor(BindingLevelGroupModel group, double percentPointsAbove);
        int NumberOfPoints(BindingLevelGroupModel group);
        int NumberOfPointsAboveResponse(BindingLevelGroupModel group, double response);
        void ClearBindingBehaviorMarkers();
        IBindingBehaviorMarkerData BindingLevelDataFor(ICurveModel curve);
    }
}
