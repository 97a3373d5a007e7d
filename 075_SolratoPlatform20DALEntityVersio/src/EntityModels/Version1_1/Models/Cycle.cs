/*
 * Describes one cycle of a run: its number, title, step name, step purpose and optional
 * temperature, with its curves, events and metadata. Two flags, IsRunning and IsInitialized, live
 * only in memory and are not part of the database mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class Cycle
    {
        /// <summary>
        /// Backing fields for the two in-memory flags; both start false.
        /// </summary>
        private bool _isRunning;
        private bool _isInitialized;

        public Cycle()
        {
            // Child collections start empty, so curves, events and metadata can be added to a new
            // cycle straight away.
            Curves = new List<Curve>();
            CycleEvents = new List<CycleEvent>();
            CycleMetaDataCollection = new List<CycleMetaData>();
        }

        public int CycleId { get; set; }

        /// <summary>
        /// Short cycle number kept apart from the CycleId key.
        /// </summary>
        public short CycleNumber { get; set; }

        public string Title { get; set; }

        public string StepName { get; set; }

        public StepPurposeType StepPurpose { get; set; }

        public float? Temperature { get; set; }

        public virtual ICollection<Curve> Curves { get; private set; }

        public virtual Run Run { get; set; }

        public virtual ICollection<CycleEvent> CycleEvents { get; private set; }

        public virtual ICollection<CycleMetaData> CycleMetaDataCollection { get; private set; }

        [NotMapped]
        public bool IsRunning
        {
            get { return _isRunning; }
            set {
                    // The comparison only skips assigning an equal value, so the result matches a
                    // plain assignment, and no notification is raised on change.
                    if (value != _isRunning)
                        _isRunning = value;
                }
        }

        [NotMapped]
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set
            {
                if (value != _isInitialized)
                    _isInitialized = value;
            }
        }
    }
}
