using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    /// <summary>
    /// Represents a tray.
    /// </summary>
    public class TrayViewModel : ValidationBase
    {
        private bool _disposed;

        /// <summary>
        /// Gets or sets the plates in this tray.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model")]
        public List<PlateViewModel> Plates { get; set; }

        /// <summary>
        /// Gets the left plate.
        /// </summary>
        public PlateViewModel LeftPlate => Plates[0];

        /// <summary>
        /// Gets the right plate.
        /// </summary>
        public PlateViewModel RightPlate => Plates[1];

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayViewModel" /> class.
        /// </summary>
        public TrayViewModel()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayViewModel" /> class.
        /// </summary>
        /// <param name="method">The method being edited.</param>
        /// <param name="tray">The tray represented by this editor.</param>
        /// <param name="plateFactory">The factory to use to create plates.</param>
        /// <param name="trayIndex">The index of the tray in the hotel.</param>
        /// <param name="gxPPublishedMode">The state of the published gxp method</param>
        /// <param name="isGxPmode">The state of the GxPMode</param>
        public TrayViewModel(Method method, PositioningTray tray, IPlateViewModelFactory plateFactory,
            int trayIndex, bool gxPPublishedMode, bool isGxPmode)
        {

            // Each plate's index in the tray is its position index (0 left, 1 right).
            Plates = tray.Select((p, i) => new PlateViewModel(method, tray, plateFactory, trayIndex, i, gxPPublishedMode, isGxPmode))
                .ToList();

        }
        
        public void PositioningUpdated()
        {
            // Not virtual; TrayEditorViewModel hides it with new, so a caller holding a
            // TrayViewModel reference runs only this version.
            Plates.ForEach(p => p.PositioningUpdated());
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Free managed resources
                if (disposing)
                {
                    foreach (var plate in Plates)
                    {
                        plate.Dispose();
                    }
                }
            }
            // Set even when disposing is false, so plates are never disposed after a
            // finalizer-path call.
            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
