/*
 * Builds the two plate view models of one tray, for rack slots 0 and 1. Each slot gets only the
 * rack definitions whose file names appear, ignoring case, in that slot's supported list on the
 * positioning page. Either slot can start with a microplate type chosen earlier, passed in by
 * position in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.ToolDriver.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    public class TrayViewModel : PropertyChangedNotifier
    {
        public List<PlateViewModel> Plates { get; }

        public TrayViewModel(ToolDriver.Models.PositioningPage modelPositioningPage, IPlateViewModelFactory plateFactory, int trayIndex, IEnumerable<RackDefinition> rackTypes, PositioningRunViewModel positioningRunViewModel, IList<RackDefinition> selectedMicroplateTypes = null)
        {
            // A missing or too-short list leaves the matching plate without a preselected type; a
            // single-entry list preselects only slot 0.
            var selectedMicroplateType1 = selectedMicroplateTypes != null && selectedMicroplateTypes.Count > 0 ? selectedMicroplateTypes[0] : null;
            var selectedMicroplateType2 = selectedMicroplateTypes != null && selectedMicroplateTypes.Count > 1 ? selectedMicroplateTypes[1] : null;

            // The sequence is turned into a list once, so the two filters below don't enumerate
            // the source twice.
            var rackTypesList = rackTypes as IList<RackDefinition> ?? rackTypes.ToList();

            var rackDefinitions1 = rackTypesList.Where(x => modelPositioningPage.SupportedRacks1.Contains(x.FileNameWithoutExtension, StringComparer.OrdinalIgnoreCase)).ToList();
            var rackDefinitions2 = rackTypesList.Where(x => modelPositioningPage.SupportedRacks2.Contains(x.FileNameWithoutExtension, StringComparer.OrdinalIgnoreCase)).ToList();

            // There are always exactly two plates, and both share the same factory, tray index and
            // parent view model.
            Plates = new List<PlateViewModel>
            {
                new PlateViewModel(modelPositioningPage.MdlMethod, plateFactory, trayIndex, 0, rackDefinitions1, positioningRunViewModel, selectedMicroplateType1),
                new PlateViewModel(modelPositioningPage.MdlMethod, plateFactory, trayIndex, 1, rackDefinitions2, positioningRunViewModel, selectedMicroplateType2)
            };
        }
    }
}
