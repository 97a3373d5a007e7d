/*
 * Database and serialization model for a run. It holds scalar columns, references to related
 * entities, and child collections that the constructor creates empty. Setting State raises
 * StateChanged only when the value actually changes. ErrorDescription is cut to
 * ErrorDescriptionMaxLength characters when it is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Run
    {
        private RunState _state;

        /// <summary>
        /// The collections start empty and have private setters, so callers add to them rather than
        /// replace them.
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
            get => _state;
            set
            {
                // Returning early on an equal value stops StateChanged from firing when the same
                // state is assigned again.
                if (value == _state)
                {
                    return;
                }
                _state = value;
                OnStateChanged();
            }
        }
        public string EnvironmentKeyWord { get; set; }

        public DateTimeOffset CreateDate { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public string StartedComment { get; set; }
        public string RunData { get; set; }
        public string SampleData { get; set; }
        public string MethodTemplateAsXml { get; set; }
        public byte[] RowVersion { get; set; }
        public string ExitCode { get; set; }
        public string UsedMdl { get; set; }
        public const int ErrorDescriptionMaxLength = 300;

        private string _errorDescription;
        public string ErrorDescription
        {
            get => _errorDescription;
            // Truncates on assignment. A 350-character message keeps its first 300 characters, a
            // 20-character one is kept whole, and null stays null.
            set => _errorDescription = value == null ? null : value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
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

        /// <summary>
        /// NotMapped keeps the handler out of the database model. field: NonSerialized targets the
        /// auto-property's backing field, so binary serialization skips any attached handlers.
        /// </summary>
        [NotMapped]
        [field: NonSerialized]
        public EventHandler StateChanged { get; set; }

        private void OnStateChanged()
        {
            // With no handler attached, the null-conditional call does nothing.
            StateChanged?.Invoke(this, new EventArgs());
        }
    }
}
