/*
 * Builds a new snapshot of immobilization levels from the instrument's current chip on every call.
 * With no control software, instrument or chip, the snapshot is empty, so every level lookup
 * returns null and the calculator marks each spot that has a limit as blocking. Chip spots without
 * a linked Spot are skipped, because they give no channel or cell to key on.
 */
using Solrato.Platform20.Control.Interfaces;
using System.Linq;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    public class ImmobilizationLevelProvider : IImmobilizationLevelProvider
    {
        private readonly IControlSoftware _controlSoftware;

        public ImmobilizationLevelProvider(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public ImmobilizationLevelModel CreateCurrentImmobilizationLevelModel()
        {
            var immobilizationLevelModel = new ImmobilizationLevelModel();
            var chip = _controlSoftware?.Instrument?.CurrentChip;
            if (chip == null)
            {
                return immobilizationLevelModel;
            }
            foreach (var chipSpot in chip.ChipSpots.Where(chipSpot => chipSpot.Spot != null))
            {
                var immobilizationLevel = chipSpot.ImmobilizationLevel;
                var spot = chipSpot.Spot;
                immobilizationLevelModel.SetImmobilizationLevel(spot.FlowChannel, spot.FlowCell, immobilizationLevel);
            }
            return immobilizationLevelModel;
        }
    }
}
