/*
 * Offers the table columns that can supply heat map cell metadata as a single choice list, keeping
 * the provider's selected column and the shown selection in step. The selection is re-matched each
 * time the list is rebuilt.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap
{
    public class HeatMapMetadataChoiceViewModel : PropertyChangedNotifier
    {
        private MultiChoiceListViewModel _choiceModel;

        public MultiChoiceListViewModel ChoiceViewModel
        {
            get { return _choiceModel; }
            set
            {
                _choiceModel = value;
                RaisePropertyChanged(()=>ChoiceViewModel);
            }
        }

        public HeatMapMetadataChoiceViewModel(TableColumnInteractionMetadataModel provider, IGxPFeature gxp)
        {
            Provider = provider;
            Gxp = gxp;
            UpdateChoicesAvailable();
        }

        /// <summary>
        /// Rebuilds the list, keeping the column that represents the provider's current selection
        /// or falling back to the first column. ColumnSources must not be empty, because First
        /// throws on an empty sequence.
        /// </summary>
        public void UpdateChoicesAvailable()
        {
            var currentCoice = Provider.Selected;
            var choices = Provider.ColumnSources.Select(source => new EpitopeBinningColumnViewModel(source, "", null)).ToList();

            var select = currentCoice != null ? choices.FirstOrDefault(col => col.Model.RepresentsSameColumn(currentCoice)) ?? choices.First() : choices.First();

            // Replacing the list raises a change notification. Picking an entry later writes that
            // column back to the provider.
            ChoiceViewModel = new MultiChoiceListViewModel(null, new StaticChoices<EpitopeBinningColumnViewModel>(choices.ToDictionary(a => a, a => new Choice(a.Name)), select, choice => Provider.Set(choice.Model.Entity)), Gxp);
            // Pushes the chosen column to the provider so it matches the list even when the old
            // selection no longer exists.
            Provider.Set(select.Model.Entity);
        }

        public TableColumnInteractionMetadataModel Provider { get; }
        public IGxPFeature Gxp { get; }
    }
}
