/*
 * Describes one plate slot by tray and plate index, along with the caller's plate name, and fixes
 * a display label in the constructor; Clone returns a shallow copy.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public class PlateLocationSelection : ICloneable
    {
        public PlateLocationSelection(string plateName, int trayIndex, int plateIndex)
        {
            PlateName = plateName;
            TrayIndex = trayIndex;
            PlateIndex = plateIndex;
            PlateLocationName = GeneratePlateLocationName(trayIndex, plateIndex);
        }

        protected static string GeneratePlateLocationName(int trayIndex, int plateIndex)
        {
            // The tray is shown one-based, plateIndex 0 reads left and any other value reads
            // right, so tray 0 with plate 1 gives "Tray 1, right".
            return $"Tray {trayIndex + 1}" + $", {(plateIndex == 0 ? "left" : "right")}";
        }

        public string PlateName { get; }

        public string PlateLocationName { get; }

        public int TrayIndex { get; }

        public int PlateIndex { get; }

        public object Clone() => MemberwiseClone();
    }
}
