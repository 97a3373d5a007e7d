/*
 * Holds one cycle of a run as an entity: its number, title, step name and purpose, temperature and
 * lock flag. The constructor sets up empty lists for its curves, events, metadata and reference
 * flow cell mappings. IsRunning and IsInitialized are NotMapped flags held in private fields, so
 * they last only as long as the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Cycle
    {
		private bool _isRunning;
		private bool _isInitialized;

		public Cycle()
		{
			Curves = new List<Curve>();
			CycleEvents = new List<CycleEvent>();
			CycleMetaDataCollection = new List<CycleMetaData>();
			ReferenceFlowCellMappings = new List<ReferenceFlowCellMapping>();
		}
		
		public int CycleId { get; set; }
		public short CycleNumber { get; set; }
		public string Title { get; set; }
		public string StepName { get; set; }
		public StepPurposeType StepPurpose { get; set; }
		public float? Temperature { get; set; }
		public bool Locked { get; set; }

		public virtual ICollection<Curve> Curves { get; private set; }
		public virtual Run Run { get; set; }
		public virtual ICollection<CycleEvent> CycleEvents { get; private set; }
		public virtual ICollection<CycleMetaData> CycleMetaDataCollection { get; private set; }
		public virtual ICollection<ReferenceFlowCellMapping> ReferenceFlowCellMappings { get; private set; }

		[NotMapped]
		public bool IsRunning
		{
			get { return _isRunning; }
			// The setter writes the field only when the value differs; the end state is the same
			// either way.
			set
			{
				if (value != _isRunning)
				{
					_isRunning = value;
				}
			}
		}

		[NotMapped]
		public bool IsInitialized
		{
			get { return _isInitialized; }
			set
			{
				if (value != _isInitialized)
				{
					_isInitialized = value;
				}
			}
		}
	}
}
