/*
 * Wraps a stored heat-map entity together with its row and column axes so that one settings object
 * keeps all three in step. Mirroring and toggle settings live only on the entity and are converted
 * by name between the entity enum and the business enum on every read and write. Sorting and
 * filtering are written to the entity and to both axes, but are read back from the row axis alone.
 * The constructor passes the entity's saved sorting and filtering through these setters, so the
 * axes start out matching the stored values.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection
{
	public class HeatMapSettingsModel
	{
		public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting
		{
			get { return _entity.SelectionMirroringSetting.MapByNameFast<EpitopeBinningHeatMapSelectionMirroringSetting>(); }
			set
			{
				_entity.SelectionMirroringSetting = value.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapSelectionMirroringSetting>();
			}
		}

		public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting
		{
			get { return _entity.SelectionToggleSetting.MapByNameFast<EpitopeBinningHeatMapSelectionToggleSetting>(); }
			set
			{
				_entity.SelectionToggleSetting = value.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapSelectionToggleSetting>();
			}
		}

		private readonly EpitopeBinningHeatMapEntity _entity;
		private readonly HeatMapAxis _rowAxis;
		private readonly HeatMapAxis _columnAxis;

		public HeatMapSettingsModel(EpitopeBinningHeatMapEntity entity, HeatMapAxis rowAxis, HeatMapAxis columnAxis)
		{
			_entity = entity;
			_rowAxis = rowAxis;
			_columnAxis = columnAxis;

			SortingSetting = entity.SortingSetting.MapByNameFast<HeatMapSortingType>();
			FilteringSetting = entity.FilterSetting.MapByNameFast<HeatMapFilterType>();
		}

		public HeatMapSortingType SortingSetting
		{
			// Only the row axis is read. It matches the column axis as long as both are changed
			// through this setter.
			get { return _rowAxis.Sorting; }
			set 
			{
				_entity.SortingSetting = value.MapByNameFast<EpitopeBinningHeatMapSortingSetting>();
				_rowAxis.Sorting = value;
				_columnAxis.Sorting = value;
			}
		}

		public HeatMapFilterType FilteringSetting
		{
			// As with sorting, the row axis is the value read back. The entity and column axis are
			// kept in step only by the setter below.
			get { return _rowAxis.Filtering; }
			set 
			{
				_entity.FilterSetting = value.MapByNameFast<EpitopeBinningHeatMapFilteringSetting>();
				_rowAxis.Filtering = value;
				_columnAxis.Filtering = value;
			}
		}
	}
}
