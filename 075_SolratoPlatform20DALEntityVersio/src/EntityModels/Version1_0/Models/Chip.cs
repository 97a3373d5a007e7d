/*
 * Entity for a chip with its lot number, dock, use and modification dates, and free-text comments.
 * It links to its spots, the instruments it sits in, its runs and its detector reads.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Chip
    {
        /// <summary>
        /// Length limits for Name and LotNumber; the plain setters below don't trim, so callers
        /// have to stay within them.
        /// </summary>
        public const int NameMaxLength = 50;
        public const int LotNumberMaxLength = 50;
        /// <summary>
        /// Fixed texts available for the Comments field; this class never assigns any of them
        /// itself.
        /// </summary>
        public const string ChipImportedComment = "Created from import";
        public const string ChipCreatedFromMethodComment = "Created from method";
        public const string ChipGeneretedFromInstrumentComment = "Generated from instrument data";

        /// <summary>
        /// Creates all four collections empty, so the navigation lists are never null on a new
        /// chip.
        /// </summary>
        public Chip()
        {
            ChipSpots = new List<ChipSpot>();
            Instruments = new List<Instrument>();
            Runs = new List<Run>();
            DetectorReads = new List<DetectorRead>();
        }

        public Guid ChipId { get; set; }
        public int ChipVersion { get; set; }
        public string LotNumber { get; set; }
        public DateTimeOffset FirstDockDate { get; set; }
        public DateTimeOffset? LastUseDate { get; set; }
        public DateTimeOffset LastModDate { get; set; }
        public string Name { get; set; }
        public string ChipType { get; set; }
        public string Comments { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<ChipSpot> ChipSpots { get; private set; }
        public virtual ICollection<Instrument> Instruments { get; private set; }
        public virtual ICollection<Run> Runs { get; private set; }
        public virtual ICollection<DetectorRead> DetectorReads { get; private set; }
    }
}
