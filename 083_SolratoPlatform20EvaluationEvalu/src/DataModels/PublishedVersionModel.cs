/*
 * A published procedure version, or a not-available marker from CreateNotAvailable. The public
 * constructor always sets IsAvailable true. The private one sets only IsAvailable false, leaving
 * strings null, VersionNumber 0 and EffectiveDate at its default, so check IsAvailable before
 * relying on the other properties. Equality and hashing use only the procedure id, so instances
 * with different names, paths or version numbers compare equal when their ids match.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Hold information about a published version of a procedure. It can also represent the
    /// not available case when the procedure doesn't have a published version.
    /// </summary>
    public class PublishedVersionModel
    {
        private readonly Guid _publishedProcedureId;

        public string Name { get; }
        public int VersionNumber { get; }
        public string Path { get; }
        public string CreatedByFullName { get; }
        public string CreatedByIdentityName { get; }
        public DateTimeOffset EffectiveDate { get; }
        public bool IsAvailable { get; }

        public PublishedVersionModel(Guid publishedProcedureId, string name, int versionNumber, string path,
            string createdByFullName, string createdByIdentityName, DateTimeOffset effectiveDate)
        {
            _publishedProcedureId = publishedProcedureId;
            Name = name;
            VersionNumber = versionNumber;
            Path = path;
            CreatedByFullName = createdByFullName;
            CreatedByIdentityName = createdByIdentityName;
            EffectiveDate = effectiveDate;
            IsAvailable = true;
        }

        private PublishedVersionModel()
        {
            IsAvailable = false;
        }

        public static PublishedVersionModel CreateNotAvailable()
        {
            return new PublishedVersionModel();
        }

        public override bool Equals(object obj)
        {
            var other = obj as PublishedVersionModel;
            // object.Equals compares the two boxed Guids by value; null or any other type gives
            // false.
            return other != null && Equals(_publishedProcedureId, other._publishedProcedureId);
        }

        public override int GetHashCode()
        {
            return _publishedProcedureId.GetHashCode();
        }
    }
}
