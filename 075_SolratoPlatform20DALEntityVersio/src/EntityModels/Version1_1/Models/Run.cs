/*
 * Entity for one run: names, dates, state, XML run and sample data, the method template as XML, an
 * exit code and a capped error text. It links to users, chip, cycles, folder, Ifc, instrument, run
 * type, version, metadata, evaluations, detector reads and feature flags. The State setter reports
 * changes to the in-memory StateChanged handler through OnStateChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class Run
    {
        /// <summary>
        /// Backing field for State. It starts at the enum's default value, so assigning that value
        /// to a new run raises no event.
        /// </summary>
        private RunState _state;
        private string _errorDescription;
        public const int ErrorDescriptionMaxLength = 300;

        /// <summary>
        /// Creates four collections; Features is left null until it is assigned or loaded.
        /// </summary>
        public Run()
        {
            Cycles = new List<Cycle>();
            RunMetaDataCollection = new List<RunMetaData>();
            Evaluations = new List<Evaluation>();
            DetectorReads = new List<DetectorRead>();
        }

        public Guid RunId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTimeOffset? StopDate { get; set; }
        public RunState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Fires only on a real change, so assigning the current state again stays silent.
                if (value != _state) 
                { 
                    _state = value;
                    OnStateChanged();
                }
            }
        }

        public string EnvironmentKeyWord { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public string StartedComment { get; set; }
        public string RunData { get; set; }     // XML
        public string SampleData { get; set; }  // XML
        public string MethodTemplateAsXml { get; set; }
        public byte[] RowVersion { get; set; }
        public string ExitCode { get; set; }
        public string UsedMdl { get; set; }
        public string ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
            set
            {
                if (value != null)
                {
                    // Trims to ErrorDescriptionMaxLength. A 500-character message keeps its first
                    // 300 characters, while shorter messages and the empty string pass through
                    // unchanged.
                    _errorDescription = value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
                }
                else
                {
                    _errorDescription = null;
                }

            }
        }

        public ConcentrationUnitType ConcentrationUnitType { get; set; }
        public string RunningBuffer { get; set; }
        public virtual SolratoUser CreatedBySolratoUser { get; set; }
        public virtual SolratoUser ModifiedBySolratoUser { get; set; }
        public virtual Chip Chip { get; set; }
        public virtual ICollection<Cycle> Cycles { get; private set; }
        public virtual Folder Folder { get; set; }
        public virtual Ifc Ifc { get; set; }
        public virtual Instrument Instrument { get; set; }
        public virtual RunType RunType { get; set; }
        public virtual Version Version { get; set; }
        public virtual ICollection<RunMetaData> RunMetaDataCollection { get; private set; }
        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual ICollection<DetectorRead> DetectorReads { get; private set; }

        // Featureflag
        public virtual ICollection<FeatureRun> Features { get; set; }

        /// <summary>
        /// The handler is not mapped to the store, and its backing field is skipped by
        /// serialization, so subscribers are neither saved nor serialized with the run.
        /// </summary>
        [NotMapped]
        [field: NonSerialized]
        public EventHandler StateChanged { get; set; }
        /// <summary>
        /// Calls the handler with this run as the sender and a fresh EventArgs, and does nothing
        /// when no handler is set.
        /// </summary>
        void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged(this, new EventArgs());
        }
    }
}
