/*
 * Serializable entity for one cycle of a run: number, title, step name and purpose, and optional
 * temperature, plus its curves, events and metadata. Two NotMapped flags, IsRunning and
 * IsInitialized, carry in-memory state that is not stored. The constructor starts each of the
 * three child collections as an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Cycle
    {
        #region Private members

        #endregion

        #region Public properties

        public int CycleId { get; set; }
        public short CycleNumber { get; set; }
        public string Title { get; set; }
        public string StepName { get; set; }
        public StepPurposeType StepPurpose { get; set; }
        public float? Temperature { get; set; }

        #region navigation properties
        public virtual ICollection<Curve> Curves { get; private set; }
        public virtual Run Run { get; set; }
        public virtual ICollection<CycleEvent> CycleEvents { get; private set; }
        public virtual ICollection<CycleMetaData> CycleMetaDataCollection { get; private set; }
        #endregion
        
        #region Calculated properties

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                // The inequality check only skips a redundant write. No event or other side effect
                // follows, so this acts like a plain auto-property.
                if (value != _isRunning)
                {
                    _isRunning = value;
                }
            }
        }

        private bool _isRunning;



        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set
            {
                // Same pattern as IsRunning: the check only avoids rewriting an equal value.
                if (value != _isInitialized)
                {
                    _isInitialized = value;
                }
            }
        }

        private bool _isInitialized;
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// The collections have private setters, so these lists are the ones callers add to.
        /// </summary>
        public Cycle()
        {
            Curves = new List<Curve>();
            CycleEvents = new List<CycleEvent>();
            CycleMetaDataCollection = new List<CycleMetaData>();
        }
        #endregion

    }
}
