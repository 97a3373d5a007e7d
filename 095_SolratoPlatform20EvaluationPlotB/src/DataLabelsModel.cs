/*
 * Exposes a plot's data-label source, stored as a column entity, as a table column model, and
 * lists the columns that can be chosen.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class DataLabelsModel
    {
        private readonly DataLabelsEntity _entity;
        private readonly PlotTableModel _tableModel;

        public CurveSourceColumnModel SelectedDataLabel
        {
            get
            {
                // A stored null means no label and returns null without a table lookup.
                return _entity.SelectedDataLabelSource is null ? null : _tableModel.ColumnFrom(_entity.SelectedDataLabelSource);
            }
            set { _entity.SelectedDataLabelSource = value?.Entity; }
        }

        public DataLabelsModel(DataLabelsEntity entity, PlotTableModel tableModel)
        {
            _entity = entity;
            _tableModel = tableModel;
        }

        public IEnumerable<CurveSourceColumnModel> AvailableDataLabelSources()
        {
            // The one-element array holds a null, so the list starts with an empty choice, which
            // the setter stores as no source.
            var emptySource = new CurveSourceColumnModel[1];
            return emptySource.Concat(_tableModel.CurrentColumns);
        }
    }
}
