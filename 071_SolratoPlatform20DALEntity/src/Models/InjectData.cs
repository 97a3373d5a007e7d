/*
 * Entity for one injection: its timing, flow, position and type, the sample it delivered with
 * concentration, dilution and mixing details, warning and control flags, per-value lock and use
 * flags, and links to its curve, key/value metadata rows and report points. The constructor
 * creates both child collections empty, and their setters are private, so callers add to these
 * lists rather than replace them.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class InjectData
    {
        public InjectData()
        {
            // Both lists exist from construction, so code using a new instance can enumerate or
            // add to them without a null check; only this constructor assigns them.
            InjectMetaDataCollection = new List<InjectMetaData>();
            ReportPoints = new List<ReportPoint>();
        }

        public int InjectDataId { get; set; }
        public double StartTime { get; set; }   // range
        public double? StopTime { get; set; }
        public string Position { get; set; }
        public double Flow { get; set; }    // range
        public InjectionType InjectType { get; set; }
        public double? DissociationEndTime { get; set; }    // range
        public double ReadyTime { get; set; }
        public int Index { get; set; }  // Pos in sensorgram '-', F2/F3, ... in collection
        public WarningType WarningType { get; set; }
        public string Solution { get; set; }
        public string PlateIdentity { get; set; }
        public ControlType ControlType { get; set; }
        public float? Concentration { get; set; }
        public float? MolecularWeight { get; set; }
        public string MixSolution { get; set; }
        public short? MixFraction { get; set; }
        public short? ContactTime { get; set; }
        public short? DissociationTime { get; set; }
        public double? DilutionFactor { get; set; }
        public ConcentrationUnitType ConcentrationUnit { get; set; }

        // Locked values may not be edited in evaluation; Used values take part in it.
        public bool SolutionLocked { get; set; }
        public bool ConcentrationLocked { get; set; }
        public bool MolecularWeightLocked { get; set; }
        public bool MixSolutionLocked { get; set; }
        public bool DilutionFactorLocked { get; set; }
        public bool ControlTypeLocked { get; set; }
        public bool ConcentrationUsed { get; set; }
        public bool MolecularWeightUsed { get; set; }
        public bool DilutionFactorUsed { get; set; }

        /// <summary>
        /// True when the injection was paused, resumed or stopped while it ran.
        /// </summary>
        public bool PauseResumeStopped { get; set; }

        public virtual Curve Curve { get; set; }
        /// <summary>
        /// Holds free-form key/value rows for this injection; each row records whether its string
        /// value is text or a number.
        /// </summary>
        public virtual ICollection<InjectMetaData> InjectMetaDataCollection { get; private set; }
        public virtual ICollection<ReportPoint> ReportPoints { get; private set; }
    }
}
