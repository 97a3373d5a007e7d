/*
 * Describes a sensor chip by id, version, lot number, name, type, dates and comments, and links it
 * to its spots, instruments, runs and detector reads. Length limits and three standard comment
 * texts are exposed as constants for code that builds or checks chips.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    // ReSharper disable once InconsistentNaming
    [Serializable]
    public class Chip
    {
        /// <summary>
        /// Length limits for Name and LotNumber; nothing in this class enforces them, unlike the
        /// truncating setter in ActivityHistory.
        /// </summary>
        public const int NameMaxLength = 50;
        public const int LotNumberMaxLength = 50;

        /// <summary>
        /// Fixed texts for the Comments field that tell how a chip came into being: imported,
        /// created from a method or generated from instrument data.
        /// </summary>
        public const string ChipImportedComment = "Created from import";
        public const string ChipCreatedFromMethodComment = "Created from method";
        public const string ChipGeneretedFromInstrumentComment = "Generated from instrument data";

        public Chip()
        {
            // All four collections begin empty, so a new chip can take related items before it is
            // saved.
            ChipSpots = new List<ChipSpot>();
            Instruments = new List<Instrument>();
            Runs = new List<Run>();
            DetectorReads = new List<DetectorRead>();
        }

        public Guid ChipId { get; set; }

        /// <summary>
        /// Stored next to ChipId, and DetectorRead keeps both ChipId and ChipVersion side by side
        /// to refer to a chip.
        /// </summary>
        public int ChipVersion { get; set; }

        public string LotNumber { get; set; }

        public DateTimeOffset FirstDockDate { get; set; }

        public DateTimeOffset? LastUseDate { get; set; }

        public DateTimeOffset LastModDate { get; set; }

        public string Name { get; set; }

// ReSharper disable InconsistentNaming
        public string ChipType { get; set; }
// ReSharper restore InconsistentNaming

        public string Comments { get; set; }

        public byte[] RowVersion { get; set; }

        public virtual ICollection<ChipSpot> ChipSpots { get; private set; }

        public virtual ICollection<Instrument> Instruments { get; private set; }

        public virtual ICollection<Run> Runs { get; private set; }

        public virtual ICollection<DetectorRead> DetectorReads { get; private set; }
    }
}
