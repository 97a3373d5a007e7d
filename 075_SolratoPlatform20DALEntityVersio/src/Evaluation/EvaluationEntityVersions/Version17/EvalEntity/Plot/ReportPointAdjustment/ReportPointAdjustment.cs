/*
 * Holds two report point adjustment enums; an unset value reads as the first member, so
 * ControlType defaults to Sample rather than None (5).
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment
{
    public enum AdjustmentResponseTypeDal
    {
        RelativeResponse,
        Slope
    }

    public enum ReportPointControlTypeDal
    {
        Sample,
        PositiveControl,
        NegativeControl,
        Blank,
        Conc0,
        None
    }
}
