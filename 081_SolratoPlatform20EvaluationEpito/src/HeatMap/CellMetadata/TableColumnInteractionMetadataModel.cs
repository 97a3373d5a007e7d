/*
 * Supplies a formatted metadata string for each heat-map interaction, using the table column the
 * user selected as the value source. The constructor stores the providers, builds a lookup from
 * curve key to curve, and then applies the selection saved on the entity. OnCurveChanged must be
 * called whenever the current curves change, or GetMetadata keeps reading the old lookup.
 * GetMetadata finds an interaction's curve and asks the selected column source for that curve's
 * value. Set records a new selection on the entity, and both paths raise update triggers.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata
{
    public class TableColumnInteractionMetadataModel : IInteractionMetadataProvider
    {
        /// <summary>
        /// Lookup from curve key to curve, replaced as a whole by each OnCurveChanged call.
        /// </summary>
        private Dictionary<IKey, ICurveModel> _curves;
        private readonly CurveModelProviderFunction _currentCurvesProvider;

        public TableColumnInteractionMetadataModel(
            CurveModelProviderFunction currentCurvesProvider, TableColumnProviderFunction tableColumnSources,
            EpitopeBinningHeatMapEntity entity, IUpdateModule updater)
        {
            _currentCurvesProvider = currentCurvesProvider;
            ColumnSourceProvider = tableColumnSources;
            Entity = entity;
            Updater = updater;
            // Updater, ColumnSourceProvider and Entity are assigned before these calls because
            // both calls use them.
            OnCurveChanged();
            Set(entity.SelectedMetadataSourceColumn);
        }

        public void OnCurveChanged()
        {
            // A null result from the provider gives an empty lookup, not a null one, so
            // GetMetadata can always call TryGetValue.
            _curves = _currentCurvesProvider.Invoke()?.ToDictionary(v => v.CurveKey) ?? new Dictionary<IKey, ICurveModel>();
            Updater.Trigger(UpdateTriggers.HeatMapMetadataChanged);
        }

        private TableColumnProviderFunction ColumnSourceProvider { get; }
        /// <summary>
        /// The provider is invoked again on every read, so each Set matches against the columns
        /// current at that moment.
        /// </summary>
        public IEnumerable<CurveSourceColumnModel> ColumnSources => ColumnSourceProvider.Invoke();
        public EpitopeBinningHeatMapEntity Entity { get; }
        public IUpdateModule Updater { get; }
        public CurveSourceColumnModel Selected { get; private set; }

        public string GetMetadata(Interaction interaction)
        {
            var key = interaction?.CurveKey;
            if (key == null) { return null; }
            // Returns null when the key is not in the lookup, the stored curve is null, nothing is
            // selected, or the selected source is not an ICurvePointSource.
            return _curves.TryGetValue(key, out var curve) && curve != null && Selected?.Source is ICurvePointSource source
                ? ValueFormatter.Format(source.ValueFor(_curves[key]), source.ValueFormatType)
                : null;
        }

        public void Set(CurveSourceEntity entity)
        {
            // A null selection becomes a column-source entity of type None, so the entity never
            // stores null.
            entity ??= new EpitopeBinningHeatMapColumnSourceEntity{ ColumnType = EpitopeBinningHeatMapMetadataTypeDal.None };
            Entity.SelectedMetadataSourceColumn = entity;
            // If no available column matches, Selected becomes null and GetMetadata returns null
            // for every interaction.
            Selected = ColumnSources.FirstOrDefault(choice => CurveSourceEntityComparer.SameSource(choice.Entity, entity));
            Updater.Trigger(UpdateTriggers.HeatMapSelectedMetadataSourceChanged);
        }
    }
}
