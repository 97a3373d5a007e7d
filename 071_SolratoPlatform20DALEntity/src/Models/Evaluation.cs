using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// An evaluation: its name, folder and the runs it uses. The content lives in its
    /// <see cref="EvaluationData"/> (draft) and <see cref="EvaluationDataVersions"/> (stored versions).
    /// </summary>
    [Serializable]
    public class Evaluation
    {
        public Evaluation()
        {
            Runs = new List<Run>();
            EvaluationDataVersions = new List<EvaluationDataVersion>();
        }

        public Guid EvaluationId { get; set; }
        public string Name { get; set; }
        public byte[] RowVersion { get; set; }
        public bool IsGxpMode { get; set; }
        public bool IsImported { get; set; }

        /// <summary>
        /// True when any of the evaluation's runs needed service mode.
        /// </summary>
        public bool IsServiceModeRequired { get; set; }

        public virtual Folder Folder { get; set; }
        public virtual EvaluationData EvaluationData { get; set; }
        public virtual ICollection<EvaluationDataVersion> EvaluationDataVersions { get; set; }
        public virtual ICollection<Run> Runs { get; private set; }
    }
}
