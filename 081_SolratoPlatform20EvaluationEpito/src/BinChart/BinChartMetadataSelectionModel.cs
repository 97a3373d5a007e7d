/*
 * Keeps the bin chart's antibody order and selected metadata column on the persisted entity, and
 * maps the order between the business enum and the data-layer enum by name. The selected column is
 * stored on the entity as a source entity and is resolved back to a current column model. That
 * resolved column is cached when the model is built and each time it is set, and it is not
 * refreshed when the column list changes.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartMetadataSelectionModel : IBinChartMetadataSelectionModel
    {
        private readonly EpitopeBinningBinChartEntity _entity;
        private readonly IBinChartColumnProvider _columnProvider;
        private CurveSourceColumnModel _selectedMetadataSource;

        public BinChartMetadataSelectionModel(EpitopeBinningBinChartEntity entity, IBinChartColumnProvider columnProvider)
        {
            _entity = entity;
            _columnProvider = columnProvider;

            _selectedMetadataSource = GetSelectedMetadataSource();
        }

        public BinChartAntibodyOrder AntibodyOrder
        {
            get
            {
                return _entity.AntibodyOrder.MapByNameFast<BinChartAntibodyOrder>();
            }
            set
            {
                _entity.AntibodyOrder = value.MapByNameFast<BinChartAntibodyOrderDal>();
            }
        }

        public CurveSourceColumnModel SelectedMetadataSource
        {
            get { return _selectedMetadataSource; }
            set
            {
                _entity.SelectedMetadataSource = value?.Entity;
                // Resolves again from the entity, so the getter returns the matching current
                // column rather than the value passed in, or null if no column matches.
                _selectedMetadataSource = GetSelectedMetadataSource();
            }
        }

        private CurveSourceColumnModel GetSelectedMetadataSource()
        {
            if (_entity.SelectedMetadataSource == null)
            {
                return null;
            }

            // Columns are matched by SameSource on their entities, not by reference.
            return _columnProvider.CurrentColumns.FirstOrDefault(c => CurveSourceEntityComparer.SameSource(c.Entity, _entity.SelectedMetadataSource));
        }
    }
}
