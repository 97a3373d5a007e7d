using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Class for storing data about action history signatures configs changes.
    /// </summary>
    public class ActionHistorySignaturesConfig
    {
        /// <summary>
        /// Primary identification of this config.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id of the signature config history change.
        /// </summary>
        public Guid SignatureConfigId { get; set; }

        /// <summary>
        /// UserId of the user who did this change.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// User name of the user who did this change.
        /// </summary>
        public string IdentityName { get; set; }

        /// <summary>
        /// Type of which artifact type is changed.
        /// </summary>
        public ArtifactType ArtifactType { get; set; }

        /// <summary>
        /// Custom comment, possible entered by operator.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// The time and date of the operation.
        /// </summary>
        public DateTimeOffset Time { get; set; }
    }
}
