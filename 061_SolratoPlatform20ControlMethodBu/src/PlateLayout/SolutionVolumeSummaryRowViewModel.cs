/*
 * One row of the solution volume summary: the vial content that groups the wells, its solution
 * name, and the well count and volume summed over that group.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class SolutionVolumeSummaryRowViewModel : PropertyChangedNotifier
    {

        public PositioningVial PositioningVialKey { get; set; }
        public string Solution { get; set; }
        public int TotalVolume { get; set; }
        public int NumberOfWells { get; set; }
    }
}
