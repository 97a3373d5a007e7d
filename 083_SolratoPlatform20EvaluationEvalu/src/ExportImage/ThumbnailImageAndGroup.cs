using System;
using System.IO;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    /// <summary>
    /// A thumbnail image and its corresponding group key.
    /// </summary>
    public class ThumbnailImageAndGroup
    {
        /// <summary>
        /// The image stream.
        /// </summary>
        public MemoryStream MemoryStream { get; private set; }

        /// <summary>
        /// The group key.
        /// </summary>
        public string GroupKey { get; private set; }

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="memoryStream">The memory stream.</param>
        /// <param name="groupKey">The group key.</param>
        public ThumbnailImageAndGroup(MemoryStream memoryStream, string groupKey)
        {
            // Both arguments are required; an empty group key is still accepted, only null is
            // rejected.
            if (memoryStream == null)
            {
                throw new ArgumentNullException(nameof(memoryStream));
            }

            if (groupKey == null)
            {
                throw new ArgumentNullException(nameof(groupKey));
            }

            // The stream is stored as given, so the caller keeps its position and its disposal.
            MemoryStream = memoryStream;
            GroupKey = groupKey;
        }
    }
}
