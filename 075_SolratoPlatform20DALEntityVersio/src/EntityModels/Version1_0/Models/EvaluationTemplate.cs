/*
 * Serializable entity for an evaluation template: name, description, definition and its version,
 * optional modified date, a byte state and creation date. It links to creating and modifying
 * users, a folder, a version and the evaluations that use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class EvaluationTemplate
    {
        #region Public properties

        public Guid EvaluationTemplateId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset? ModifiedDate { get; set; }
        public byte State { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual SolratoUser CreatedBySolratoUser { get; set; }
        public virtual SolratoUser ModifiedBySolratoUser { get; set; }
        public virtual ICollection<Evaluation> Evaluations { get; private set; }
        public virtual Folder Folder { get; set; }
        public virtual Version Version { get; set; }
        #endregion
        #endregion


        #region Constructor

        /// <summary>
        /// Evaluations starts as an empty list behind a private setter, so callers add to it rather
        /// than replace it.
        /// </summary>
        public EvaluationTemplate()
        {
            Evaluations = new List<Evaluation>();
        }

        #endregion
    }
}
