/*
 * Serves the headers of one heat map table axis. Each header's text is the name that the name
 * provider gives for the antibody at that position on the axis. Clicking a header selects that
 * whole row or column in the shared heat map selection. Holding Shift or Ctrl adds to the current
 * selection; otherwise the selection is replaced.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation
{
    internal class HeatMapTableAxis : ITableAxis
    {
        public HeatMapTableAxis(
            string text,
            IHeatMapAxis axis,
            IHeatMapSelection selection,
            IAntibodyNameProvider resultProvider,
            bool horizontal)
        {
            AxisText = text;
            _axis = axis;
            _selection = selection;
            _nameRetriever = resultProvider;
            _horizontal = horizontal;
        }

        public string AxisText { get; }

        public int NumHeaders => _axis.AntibodyCount;

        public string GetText(int header)
        {
            return _nameRetriever.GetName(_axis.GetAntibody(header));
        }

        public void HeaderClicked(int header)
        {
            // The rectangle is one header wide on the clicked axis and runs from 0 to int.MaxValue
            // on the other axis, so it covers the full line without needing the other axis's
            // count.
            var selectionRectangle = _horizontal
                ? new SelectionRectangle(header, 0, header + 1, int.MaxValue)
                : new SelectionRectangle(0, header, int.MaxValue, header + 1);

            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) || Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                    _selection.SelectInHeatMap(selectionRectangle);
            }
            else
            {
                _selection.ClearAndSelectInHeatMap(selectionRectangle);
            }
        }

        private readonly IHeatMapAxis _axis;
        private readonly IHeatMapSelection _selection;
        private readonly IAntibodyNameProvider _nameRetriever;
        private readonly bool _horizontal;
    }
}
