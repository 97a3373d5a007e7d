/*
 * Exposes a grouping model's curves as fresh lists. It decides from the distinct flow channels and
 * flow cells of those curves whether calculate-inside parameters vary and whether the channel
 * should be used for them.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class GroupingModelAllCurvesCallback : IAllCurvesCallback, IMachineLearningCurves
    {
        private readonly GroupingModel _groupingModel;

        public GroupingModelAllCurvesCallback(GroupingModel groupingModel)
        {
            _groupingModel = groupingModel;
        }

        public List<ICurveModel> GetAllCurves()
        {
            return _groupingModel.Curves.ToList();
        }

        public List<ICurveModel> GetAllCurvesInRun()
        {
            return _groupingModel.AllCurvesInRun.ToList();
        }

        /// <summary>
        /// Example: 2 channels gives true; 1 channel and 2 flow cells gives false; 1 channel and 1
        /// flow cell gives true.
        /// </summary>
        public bool UseChannelForCalculateInside()
        {
            return HaveMoreThanOneChannel() || !HaveMoreThanOneFlowcell();
        }

        /// <summary>
        /// True when either the channel or the flow cell differs among the curves.
        /// </summary>
        public bool AnyVariationInCalculateInsideParameters()
        {
            return HaveMoreThanOneChannel() || HaveMoreThanOneFlowcell();
        }

        /// <summary>
        /// Each call copies the curve list again; Distinct compares values with their default
        /// equality.
        /// </summary>
        private bool HaveMoreThanOneChannel()
        {
            return GetAllCurves().Select(c => c.CurveOrigin.FlowChannel).Distinct().Count() > 1;
        }

        private bool HaveMoreThanOneFlowcell()
        {
            return GetAllCurves().Select(c => c.CurveOrigin.FlowCell).Distinct().Count() > 1;
        }
    }
}
