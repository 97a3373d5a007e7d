/*
 * Wraps a row filter that keeps table rows whose curve's annotation, as read from the model at
 * evaluation time, appears in the list of selected curve shapes. The caller sets that list on
 * CurveShapeCriteria.Data before building the expression.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class CurveShapeSearchCriteria
    {
        public SingleDataPointFilterCriteria<PlotTableRowViewModel, List<BlsCurveShape>>
            CurveShapeCriteria { get; }

        public CurveShapeSearchCriteria(BlsMachineLearningModel model)
        {
            CurveShapeCriteria = new SingleDataPointFilterCriteria<PlotTableRowViewModel, List<BlsCurveShape>>(
                (row, shapes) => AnyAnnotationActive(model, shapes, row));
        }
        
        /// <summary>
        /// Uses exact membership, so an empty shape list rejects every row.
        /// </summary>
        private bool AnyAnnotationActive(BlsMachineLearningModel model, List<BlsCurveShape> shapes, PlotTableRowViewModel row)
        {
            return shapes.Contains(model.GetAnnotation(row.Curve.CurveKey));
        }

        public bool IsCriteriaIncluded
        {
            get => CurveShapeCriteria.Selected;
            set => CurveShapeCriteria.Selected = value;
        }

        /// <summary>
        /// The criteria object itself is returned as the predicate, so it reflects the most
        /// recently assigned Data.
        /// </summary>
        public PredicateExpression<PlotTableRowViewModel> BuildExpression()
        {
            return CurveShapeCriteria;
        }
    }
}
