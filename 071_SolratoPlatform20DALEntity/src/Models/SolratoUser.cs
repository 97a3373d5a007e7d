/*
 * Holds one user of an instrument together with every collection of records that user created,
 * modified, signed or owns, as navigation properties for the data mapping. The constructor starts
 * every collection empty. Seven of the collections keep their items in NonSerialized fields, so
 * binary serialization of a user writes the other collections but leaves these seven null when the
 * user is read back.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Represents a Solrato user registered in an instrument.
    /// </summary>
    [Serializable]
    public class SolratoUser
    {
        /// <summary>
        /// Explicit fields are needed because NonSerialized applies to fields only; the properties
        /// below just pass them through, so binary serialization skips these links while the
        /// auto-property collections are still written.
        /// </summary>
        [NonSerialized]
        private ICollection<EvaluationDataVersion> _evaluationProtectedDatasModifiedBy;
        [NonSerialized]
        private ICollection<EvaluationDataVersion> _evaluationProtectedDatasCreatedBy;
        [NonSerialized]
        private ICollection<MethodTemplateVersion> _publishedMethodTemplatesCreatedBy;
        [NonSerialized]
        private ICollection<MethodTemplateVersion> _publishedMethodTemplatesModifiedBy;
        [NonSerialized]
        private ICollection<EvaluationTemplateVersion> _publishedEvaluationTemplatesCreatedBy;
        [NonSerialized]
        private ICollection<EvaluationTemplateVersion> _publishedEvaluationTemplatesModifiedBy;
        [NonSerialized]
        private ICollection<PublishedVersion> _publishedVersions;

        /// <summary>
        /// Builds 22 empty lists so counting and adding on a fresh user need no null checks;
        /// private setters keep outside code from replacing them, except PublishedVersions and
        /// SupportedInstrumentTypes, whose setters are public.
        /// </summary>
        public SolratoUser()
        {
            EvaluationDatasModifiedBy = new List<EvaluationData>();
            EvaluationDatasCreatedBy = new List<EvaluationData>();
            EvaluationProtectedDatasCreatedBy = new List<EvaluationDataVersion>();
            EvaluationProtectedDatasModifiedBy = new List<EvaluationDataVersion>();
            EvaluationTemplatesCreatedBy = new List<EvaluationTemplate>();
            EvaluationTemplatesModifiedBy = new List<EvaluationTemplate>();
            MethodTemplatesCreatedBy = new List<MethodTemplate>();
            PublishedMethodTemplatesCreatedBy = new List<MethodTemplateVersion>();
            PublishedEvaluationTemplatesCreatedBy = new List<EvaluationTemplateVersion>();
            MethodTemplatesModifiedBy = new List<MethodTemplate>();
            PublishedMethodTemplatesModifiedBy = new List<MethodTemplateVersion>();
            PublishedEvaluationTemplatesModifiedBy = new List<EvaluationTemplateVersion>();
            RunsCreatedBy = new List<Run>();
            RunsModifiedBy = new List<Run>();
            ActivityHistories = new List<ActivityHistory>();
            PublishedVersions = new List<PublishedVersion>();
            SignatureConfigs = new List<SignatureConfig>();
            SignaturesSignedBy = new List<Signature>();
            ActionHistoryFilters = new List<ActionHistoryFilter>();
            SupportedInstrumentTypes = new List<InstrumentTypeSolratoUser>();
            FavoriteFolders = new List<FavoriteFolder>();
            UserParameters = new List<UserParameter>();
        }

        /// <summary>
        /// Solrato user primary identification. Identifies an user on an instrument.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Instrument user name used in instrument log-in screen. Must be unique.
        /// </summary>
        public string IdentityName { get; set; }

        public string FullName { get; set; }

        /// <summary>
        /// Row version property used by corresponding DbContext (Concurrency handling).
        /// </summary>
        public byte[] RowVersion { get; set; }
        /// <summary>
        /// Each created-by and modified-by pair holds the same kind of record, one list per role of
        /// this user.
        /// </summary>
        public virtual ICollection<EvaluationData> EvaluationDatasModifiedBy { get; private set; }
        public virtual ICollection<EvaluationData> EvaluationDatasCreatedBy { get; private set; }
        /// <summary>
        /// Backed by a NonSerialized field, so after binary deserialization this returns null
        /// rather than an empty list; code reading a deserialized user must check for null.
        /// </summary>
        public virtual ICollection<EvaluationDataVersion> EvaluationProtectedDatasModifiedBy
        {
            get { return _evaluationProtectedDatasModifiedBy; }
            private set { _evaluationProtectedDatasModifiedBy = value; }
        }
        public virtual ICollection<EvaluationDataVersion> EvaluationProtectedDatasCreatedBy
        {
            get { return _evaluationProtectedDatasCreatedBy; }
            private set { _evaluationProtectedDatasCreatedBy = value; }
        }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplatesCreatedBy { get; private set; }
        public virtual ICollection<EvaluationTemplate> EvaluationTemplatesModifiedBy { get; private set; }
        public virtual ICollection<MethodTemplate> MethodTemplatesCreatedBy { get; private set; }
        /// <summary>
        /// Same NonSerialized backing as above; the accessors only read and write the field.
        /// </summary>
        public virtual ICollection<MethodTemplateVersion> PublishedMethodTemplatesCreatedBy
        {
            get
            {
                return _publishedMethodTemplatesCreatedBy;
            }
            private set
            {
                _publishedMethodTemplatesCreatedBy = value;
            }
        }
        public virtual ICollection<EvaluationTemplateVersion> PublishedEvaluationTemplatesCreatedBy
        {
            get
            {
                return _publishedEvaluationTemplatesCreatedBy;
            }
            private set
            {
                _publishedEvaluationTemplatesCreatedBy = value;
            }
        }
        public virtual ICollection<MethodTemplate> MethodTemplatesModifiedBy { get; private set; }
        public virtual ICollection<MethodTemplateVersion> PublishedMethodTemplatesModifiedBy
        {
            get
            {
                return _publishedMethodTemplatesModifiedBy;
            }
            private set
            {
                _publishedMethodTemplatesModifiedBy = value;
            }
        }
        public virtual ICollection<EvaluationTemplateVersion> PublishedEvaluationTemplatesModifiedBy
        {
            get
            {
                return _publishedEvaluationTemplatesModifiedBy;
            }
            private set
            {
                _publishedEvaluationTemplatesModifiedBy = value;
            }
        }
        public virtual ICollection<Run> RunsCreatedBy { get; private set; }
        public virtual ICollection<Run> RunsModifiedBy { get; private set; }
        public virtual ICollection<ActivityHistory> ActivityHistories { get; private set; }
        /// <summary>
        /// A single reference, not a collection, so the constructor leaves it null until it is
        /// loaded or set.
        /// </summary>
        public virtual MarkerTemplateLastUsed LastUsedMarkerTemplate { get; set; }
        public virtual ICollection<SignatureConfig> SignatureConfigs { get; private set; }
        public virtual ICollection<Signature> SignaturesSignedBy { get; private set; }
        public virtual ICollection<ActionHistoryFilter> ActionHistoryFilters { get; private set; }
        /// <summary>
        /// Public setter, unlike most collections here, so callers may replace the whole list; it
        /// is also NonSerialized-backed.
        /// </summary>
        public virtual ICollection<PublishedVersion> PublishedVersions
        {
            get { return _publishedVersions; }
            set { _publishedVersions = value; }
        }

        /// <summary>
        /// Public setter as well, but an ordinary auto-property, so binary serialization still
        /// writes it.
        /// </summary>
        public virtual ICollection<InstrumentTypeSolratoUser> SupportedInstrumentTypes { get; set; }
        public virtual ICollection<FavoriteFolder> FavoriteFolders { get; private set; }
        public virtual ICollection<UserParameter> UserParameters { get; private set; }
    }
}
