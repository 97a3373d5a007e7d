/*
 * Builds a list holding every BlankSubtractionType enum value in declaration order, so callers get
 * all default types without naming each one.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction
{
    public static class BlankSubtractionTypes
    {
        public static List<BlankSubtractionType> ListOfAllDefaultTypes()
        {
            var list = new List<BlankSubtractionType>();

            // Enum.GetValues returns each defined member once, so a member added to the enum
            // appears here with no other change.
            foreach (BlankSubtractionType defaultType in Enum.GetValues(typeof(BlankSubtractionType)))
            {
                list.Add(defaultType);
            }

            return list;
        }
    }
}
