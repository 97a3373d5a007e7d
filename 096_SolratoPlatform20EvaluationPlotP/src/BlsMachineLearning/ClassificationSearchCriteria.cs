/*
 * Wraps a row filter that keeps table rows whose curve carries at least one of the selected
 * classification types. The predicate closes over the model, so each evaluation reads the curve's
 * current classifications from it. The list of selected types is fed in by the caller through
 * ClassificationCriteria.Data before the expression is built.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class ClassificationSearchCriteria
    {
        public SingleDataPointFilterCriteria<PlotTableRowViewModel, List<BlsClassificationTypes>>
            ClassificationCriteria { get; }

        public ClassificationSearchCriteria(BlsMachineLearningModel model)
        {
            ClassificationCriteria = new SingleDataPointFilterCriteria<PlotTableRowViewModel, List<BlsClassificationTypes>>(
                (row, classifications) => AnyClassificationActive(model, classifications, row));
        }

        /// <summary>
        /// A row whose curve has no classifications, whether the model returns null or an empty
        /// list, passes only if None is among the selected types. For example, a curve classified
        /// {A, B} with selected types [B] intersects to {B} and is kept. With selected types [C] it
        /// is dropped.
        /// </summary>
        private bool AnyClassificationActive(BlsMachineLearningModel model,
            List<BlsClassificationTypes> classifications, PlotTableRowViewModel row)
        {
            if (model.GetClassifications(row.Curve.CurveKey) == null 
                || !model.GetClassifications(row.Curve.CurveKey).Any())
            {
                return classifications.Contains(BlsClassificationTypes.None);
            }
            return classifications
                .Intersect(model.GetClassifications(row.Curve.CurveKey))
                .Any();
        }

        /// <summary>
        /// Passes straight through to the wrapped criteria's Selected flag.
        /// </summary>
        public bool IsCriteriaIncluded
        {
            get => ClassificationCriteria.Selected;
            set => ClassificationCriteria.Selected = value;
        }

        /// <summary>
        /// The criteria object itself is returned as the predicate, so it uses whatever Data was
        /// last assigned.
        /// </summary>
        public PredicateExpression<PlotTableRowViewModel> BuildExpression()
        {
            return ClassificationCriteria;
        }
    }
}
