/*
 * Extends a curve-point-source table column with checkbox filtering when its point source is a
 * machine-learning column of the shape-quality or classification type. One checkbox criterion is
 * created for each distinct value found across the given curves. When the user applies the filter,
 * the owner's IFilterApplyCallback.UpdateFilter is called, which leads a FilterColumnsHandler to
 * read GetCurveShapes or GetClassifications back from this column. Criterion ids are the value
 * strings themselves. Converting a selection back into shapes or classification types therefore
 * depends on those strings round-tripping through ConvertToCurveShape and
 * BlsClassificationDisplayName.ToType. Columns of any other kind expose no filter context and
 * ignore reset requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public partial class FilteredCurvePointSourceTableColumnViewModel : CurvePointSourceTableColumnViewModel,
        IFilterColumn
    {
        /// <summary>
        /// Created lazily by the first SetupSearchCriteria call on a filter column. Later calls
        /// replace only its criteria, so the single OnFilterApplied subscription is kept.
        /// </summary>
        private FilterCheckBoxViewModel _filterContext;

        private readonly IFilterApplyCallback _filterApplyCallback;

        /// <summary>
        /// Returns null for columns that are not filter columns, even though the field itself is
        /// left unset for them.
        /// </summary>
        public IFilterContext FilterContext
        {
            get
            {
                if (!IsFilterColumn)
                {
                    return null;
                }
                return _filterContext;
            }
        }

        private bool IsFilterColumn => IsCurveShapeColumn || IsClassificationColumn;

        internal bool IsCurveShapeColumn
        {
            get
            {
                if (PointSource is BlsMachineLearningSource columnSource 
                    && columnSource.Type == EvaluationManagement.Common.BlsMachineLearningColumnType.ShapeQuality)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsClassificationColumn
        {
            get
            {
                if (PointSource is BlsMachineLearningSource columnSource
                    && columnSource.Type == EvaluationManagement.Common.BlsMachineLearningColumnType.Classification)
                {
                    return true;
                }
                return false;
            }
        }

        internal FilteredCurvePointSourceTableColumnViewModel(ICurvePointSource pointSource, ICurvePointSourceDisplayNames displayNames,
            IFilterApplyCallback filterApplyCallback, IEnumerable<ICurveModel> curves)
            : base(pointSource, displayNames)
        {
            _filterApplyCallback = filterApplyCallback;
            SetupSearchCriteria(curves);
        }

        public void ResetFilter()
        {
            if (!IsFilterColumn)
            {
                return;
            }
            _filterContext?.ResetFilter();
        }

        /// <summary>
        /// True when at least one checkbox is cleared. This is false for non-filter columns and
        /// when no criteria exist yet.
        /// </summary>
        public bool IsAnyDeselectedInFilter
        {
            get
            {
                if (IsFilterColumn)
                {
                    return _filterContext?.Criteria != null
                              && _filterContext.Criteria.Any(c => !c.IsSelected);
                }
                return false;
            }
        }

        /// <summary>
        /// One criterion per distinct value of the given curves; an entry keeps its earlier
        /// selection, and new entries start selected.
        /// </summary>
        internal void SetupSearchCriteria(IEnumerable<ICurveModel> curves)
        {
            if (!IsFilterColumn)
            {
                return;
            }
            var criteria = curves.SelectMany(ValueFor).Where(v => v != null).Distinct()
                .Select(v => (ISearchCriteria) new SearchCriteria(v, v,
                    _filterContext?.Criteria?.FirstOrDefault(c => c.Id == v)?.IsSelected ?? true, null))
                .ToList();
            if (_filterContext == null)
            {
                _filterContext = new FilterCheckBoxViewModel(criteria, false);
                _filterContext.OnFilterApplied += OnFilterApplied;
            }
            else
            {
                _filterContext.Criteria = criteria;
            }
        }

        /// <summary>
        /// A shape column yields one string per curve, which may be null and is then skipped by the
        /// caller. A classification column yields all of the curve's classification names, so one
        /// curve can add several criteria.
        /// </summary>
        private List<string> ValueFor(ICurveModel curve)
        {
            if (IsCurveShapeColumn)
            {
                return new List<string> {((BlsMachineLearningSource) PointSource).ValueForNullToEmpty(curve)?.ToString()};
            }
            if (IsClassificationColumn)
            {
                var type = ((BlsMachineLearningSource)PointSource).GetClassificationNamesInList(curve.CurveKey);
                return type;
            }
            return new List<string>();
        }

        /// <summary>
        /// Returns only the checked values converted to shapes. An empty list means either that no
        /// context exists, that this is not a shape column, or that nothing is checked.
        /// </summary>
        internal List<BlsCurveShape> GetCurveShapes()
        {
            if (_filterContext == null || !IsCurveShapeColumn)
            {
                return new List<BlsCurveShape>();
            }
            return _filterContext.Criteria
                .Where(criteria => criteria.IsSelected)
                .Select(criteria => BlsMachineLearningSource.ConvertToCurveShape(criteria.Id))
                .ToList();
        }

        /// <summary>
        /// Converts the checked criterion ids back to classification types. It returns an empty
        /// list under the same conditions as GetCurveShapes.
        /// </summary>
        internal List<BlsClassificationTypes> GetClassifications()
        {
            if (_filterContext == null || !IsClassificationColumn)
            {
                return new List<BlsClassificationTypes>();
            }
            return _filterContext.Criteria
                .Where(criteria => criteria.IsSelected)
                .Select(criteria => BlsClassificationDisplayName.ToType(criteria.Id))
                .ToList();
        }
        private void OnFilterApplied(object sender, EventArgs e)
        {
            _filterApplyCallback.UpdateFilter();
        }
    }
}
