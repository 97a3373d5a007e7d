using System;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// A rack that sits on a rack tray. Its kind is given by RackType, and it carries the file name
    /// it was loaded from.
    /// </summary>
    public interface IRack
    {
        /// <summary>
        /// Gets the tray Rack.
        /// </summary>
        Rack TrayRack { get; }

        /// <summary>
        /// Gets or sets the user defined ID of the rack.
        /// </summary>
        string UserDefinedId { get; set; }

        /// <summary>
        /// Gets the name of the rack.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the type of rack.
        /// </summary>
        RackType Type { get; }

        /// <summary>
        /// Gets the filename without extension.
        /// </summary>
        string FileNameWithoutExtension { get; }

        /// <summary>
        /// Gets the filename.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets the number of vials and reservoirs on this rack.
        /// </summary>
        int PositionCount { get; }

        /// <summary>
        /// Gets the number of vials on this rack.
        /// </summary>
        int VialCount { get; }

        /// <summary>
        /// Marks the rack as taken by a run. It is settable, so whoever starts or finishes a run
        /// must keep the flag in step with the owning tray's IsUsed.
        /// </summary>
        bool IsUsed { get; set; }

        /// <summary>
        /// Returns a separate IRack instance, so a copy can be edited without touching the rack
        /// that is placed on a tray.
        /// </summary>
        IRack Clone();
    }
}
