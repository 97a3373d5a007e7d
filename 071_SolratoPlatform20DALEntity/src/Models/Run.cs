/*
 * Holds one run as an entity: its stored columns, its links to chip, instrument, folder, cycles,
 * evaluations and other rows, and a few in-memory helpers kept out of the database mapping. The
 * method template is stored as XML text, parsed into a cached object on first read, and turned
 * back into text whenever a template object is written. Changing State raises StateChanged only
 * when the value really differs, and IsDone reads that same state to tell whether the run has
 * ended.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Run
    {
        /// <summary>
        /// Starts the owned collections empty so a new run can be filled before it is saved; their
        /// private setters keep outside code from swapping them out.
        /// </summary>
        public Run()
        {
            Cycles = new List<Cycle>();
            RunMetaDataCollection = new List<RunMetaData>();
            Evaluations = new List<Evaluation>();
            DetectorReads = new List<DetectorRead>();
        }

        #region Columns/Properties

        public Guid RunId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTimeOffset? StopDate { get; set; }

        /// <summary>
        /// Backing field for State, assigned only through its setter so every real change is
        /// reported.
        /// </summary>
        private RunState _state;
        public RunState State
        {
            get { return _state; }
            set
            {
                // Same value: return without notifying, so setting one state twice raises
                // StateChanged once.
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

        /// <summary>
        /// Longest ErrorDescription kept; longer text is cut, not rejected.
        /// </summary>
        public const int ErrorDescriptionMaxLength = 300;
        private string _errorDescription;
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set
            {
                if (value != null)
                {
                    // A 450-character message keeps its first 300 characters; a 120-character one
                    // is kept whole.
                    _errorDescription = value.Substring(0, Math.Min(value.Length, ErrorDescriptionMaxLength));
                }
                else
                {
                    _errorDescription = null;
                }
            }
        }

        public string RunningBuffer { get; set; }
        public ConcentrationUnitType ConcentrationUnitType { get; set; }

        /// <summary>
        /// Key of the published procedure version the run was started from; null for an
        /// unregulated run.
        /// </summary>
        public Guid? PublishedProcedureId { get; set; }
        public int? PublishedProcedureVersion { get; set; }

        #endregion

        #region Navigation Properties

        public virtual SolratoUser CreatedBySolratoUser { get; set; }
        public virtual SolratoUser ModifiedBySolratoUser { get; set; }
        public virtual Chip Chip { get; set; }
        public virtual ICollection<Cycle> Cycles { get; private set; }
        public virtual Folder Folder { get; set; }
        public virtual Ifc Ifc { get; set; }
        public virtual Instrument Instrument { get; set; }
        public virtual RunType RunType { get; set; }
        public virtual Version Version { get; set; }

        /// <summary>
        /// NonSerialized, so binary serialization skips this link and a deserialized run has
        /// PublishedVersion null.
        /// </summary>
        [NonSerialized]
        private PublishedVersion _publishedVersion;
        public virtual PublishedVersion PublishedVersion
        {
            get { return _publishedVersion; }
            set { _publishedVersion = value; }
        }

        public virtual ICollection<RunMetaData> RunMetaDataCollection { get; private set; }
        public virtual ICollection<Evaluation> Evaluations { get; private set; }

        public virtual ICollection<DetectorRead> DetectorReads { get; private set; }
        public virtual ICollection<FeatureRun> Features { get; set; }

        #endregion

        #region MethodTemplate

        [NotMapped]
        public MethodTemplate MethodTemplate
        {
            get
            {
                // Parses only while the cache is empty and XML text exists; later reads return the
                // same object, so changing MethodTemplateAsXml directly afterwards does not
                // refresh it.
                if (TransientMethodTemplateDoNotAccessDirectly == null && !string.IsNullOrEmpty(MethodTemplateAsXml))
                {
                    TransientMethodTemplateDoNotAccessDirectly = new MethodTemplate(XElement.Parse(MethodTemplateAsXml));
                }

                return TransientMethodTemplateDoNotAccessDirectly;
            }
            set
            {
                // Keeps cache and stored text in step; null clears both, and the next read returns
                // null because the text is empty.
                if (value != null)
                {
                    TransientMethodTemplateDoNotAccessDirectly = value;
                    MethodTemplateAsXml = value.Configuration().ToString();
                }
                else
                {
                    TransientMethodTemplateDoNotAccessDirectly = null;
                    MethodTemplateAsXml = "";
                }
            }
        }

        /// <summary>
        /// In-memory cache of the run's method template, shared with the versioned method template
        /// mapper of DAL.Entity.Version.Conversion; not stored.
        /// </summary>
        [NotMapped]
        public MethodTemplate TransientMethodTemplateDoNotAccessDirectly { get; set; }

        #endregion

        [NotMapped]
        public bool IsDone
        {
            get { return RunIsDone(State); }
        }

        /// <summary>
        /// Static so a bare state can be tested without a run; Ready, Aborted and Failed count as
        /// finished, every other state as still going.
        /// </summary>
        public static bool RunIsDone(RunState runState)
        {
            return runState == RunState.Ready || runState == RunState.Aborted || runState == RunState.Failed;
        }

        /// <summary>
        /// The field target keeps subscribers out of serialization; NotMapped keeps the handler out
        /// of the database.
        /// </summary>
        [NotMapped]
        [field: NonSerialized]
        public EventHandler StateChanged { get; set; }

        /// <summary>
        /// Called after the new state is stored, so handlers read the new value; with no
        /// subscribers nothing happens.
        /// </summary>
        private void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, new EventArgs());
            }
        }


    }
}
