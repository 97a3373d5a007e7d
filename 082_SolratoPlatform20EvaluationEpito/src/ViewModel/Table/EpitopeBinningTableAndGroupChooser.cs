/*
 * Pairs the epitope binning table view model with its group chooser so that both can be passed
 * around as one object; both are set once in the constructor.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    public class EpitopeBinningTableAndGroupChooser
    {
        public EpitopeBinningTableViewModel Table { get; }
        public GroupChooserViewModel GroupChooser { get; }

        public EpitopeBinningTableAndGroupChooser(EpitopeBinningTableViewModel table, GroupChooserViewModel groupChooser)
        {
            Table = table;
            GroupChooser = groupChooser;
        }
    }
}
