/*
 * Converts an ArtifactStatus into the name of its matching RegulatedEvaluationStatus by looking it
 * up in a fixed static table. A status with no entry in the table raises ArgumentException.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Assay;
using Solrato.Platform20.Common.AssayManagement.Interfaces;

namespace Solrato.Insight.Server.AssayManagement
{
    internal static class ArtifactStatusConverter
    {
        public static string ToRegulatedEvaluationStatusString(ArtifactStatus artifactStatus)
        {
            // The result is the enum member name produced by ToString. For example, Released gives
            // "Released" and None gives "NotApplicable".
            if (!_artifactStatusMap.TryGetValue(artifactStatus, out var result))
            {
                throw new ArgumentException("Unexpected ArtifactStatus", nameof(artifactStatus));
            }
            return result.ToString();
        }

        /// <summary>
        /// Holds five entries. Any ArtifactStatus member without an entry here makes the converter
        /// throw for it.
        /// </summary>
        private static Dictionary<ArtifactStatus, RegulatedEvaluationStatus> _artifactStatusMap = new Dictionary<ArtifactStatus, RegulatedEvaluationStatus>()
        {
            { ArtifactStatus.None, RegulatedEvaluationStatus.NotApplicable },
            { ArtifactStatus.Draft, RegulatedEvaluationStatus.Draft },
            { ArtifactStatus.PendingSignature, RegulatedEvaluationStatus.PendingSignature },
            { ArtifactStatus.Released, RegulatedEvaluationStatus.Released },
            { ArtifactStatus.Rejected, RegulatedEvaluationStatus.Rejected },
        };
    }
}
