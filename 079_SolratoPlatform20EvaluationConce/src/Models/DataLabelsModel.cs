/*
 * Exposes which table column supplies the concentration chart's data labels, storing the choice in
 * the chart entity and resolving it against the table model on each read.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class DataLabelsModel
    {
        private readonly ConcentrationTableModel _tableModel;
        private readonly ConcentrationChartEntity _entity;

        public CurveSourceColumnModel Selected
        {
            get
            {
                if (_entity.SelectedDataLabelSource != null)
                {
                    return _tableModel.ColumnFrom(_entity.SelectedDataLabelSource);
                }
                return null;
            }
            set
            {
                // Assigning null clears the stored source, which the getter then reports as null.
                _entity.SelectedDataLabelSource = value?.Entity;
            }
        }

        public DataLabelsModel(ConcentrationTableModel tableModel, ConcentrationChartEntity entity)
        {
            _tableModel = tableModel;
            _entity = entity;
        }

        public IEnumerable<CurveSourceColumnModel> AvailableDataLabelSources()
        {
            // The one-element array contributes a null entry first, matching the null that
            // Selected reports when no source is stored, followed by the table's current columns.
            return new CurveSourceColumnModel[1].Concat(_tableModel.CurrentColumns);
        }
    }
}
