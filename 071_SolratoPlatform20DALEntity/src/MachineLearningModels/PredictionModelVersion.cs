using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    /// <summary>
    /// One trained version of a prediction model, keyed by model id and version number.
    /// </summary>
    [Serializable]
    public class PredictionModelVersion
    {
        public PredictionModelVersion()
        {
            MachineLearningModels = new List<MachineLearningModel>();
        }

        public Guid PredictionModelId { get; set; }
        public int Version { get; set; }
        public double? Accuracy { get; set; }
        public string Comment { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public Guid UserId { get; set; }
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// The creating user's names, carried only while a model is exported or imported so the
        /// user can be found or created in the target database.
        /// </summary>
        [NotMapped]
        public string UserIdentityName { get; set; }
        [NotMapped]
        public string UserFullName { get; set; }

        public virtual PredictionModel PredictionModel { get; set; }
        public virtual ICollection<MachineLearningModel> MachineLearningModels { get; set; }
    }
}
