/*
 * Serializable user record with identity name, full name and RowVersion, plus the records that
 * point back to the user: evaluation data and protected versions, evaluation and method templates
 * and their published versions, runs, activity histories, parameters, favorite folders, signature
 * configs, signatures, action-history filters, published versions and supported instrument types.
 * Most collections come in CreatedBy and ModifiedBy pairs, one per role. Seven collections sit on
 * NonSerialized fields and are dropped from a serialized copy; the rest are part of the serialized
 * state.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
	[Serializable]
	public class SolratoUser
	{
        /// <summary>
        /// Explicit backing fields exist so NonSerialized can mark them; binary deserialization
        /// does not run the constructor, so these collections come back null, and code reading them
        /// after deserialization must allow for that.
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
        /// Creates every collection empty, so related records can be added to a new user without
        /// null checks; LastUsedMarkerTemplate, a single reference, stays null until set.
        /// </summary>
        public SolratoUser()
		{
			EvaluationDatasModifiedBy = new List<EvaluationData>();
			EvaluationDatasCreatedBy = new List<EvaluationData>();
			EvaluationProtectedDatasCreatedBy = new List<EvaluationDataVersion>();
			EvaluationProtectedDatasModifiedBy = new List<EvaluationDataVersion>();
			EvaluationTemplatesCreatedBy = new List<EvaluationTemplate>();
			EvaluationTemplatesModifiedBy = new List<EvaluationTemplate>();
			FavoriteFolders = new List<FavoriteFolder>();
			MethodTemplatesCreatedBy = new List<MethodTemplate>();
            PublishedMethodTemplatesCreatedBy = new List<MethodTemplateVersion>();
            PublishedEvaluationTemplatesCreatedBy = new List<EvaluationTemplateVersion>();
			MethodTemplatesModifiedBy = new List<MethodTemplate>();
            PublishedMethodTemplatesModifiedBy = new List<MethodTemplateVersion>();
            PublishedEvaluationTemplatesModifiedBy = new List<EvaluationTemplateVersion>();
			RunsCreatedBy = new List<Run>();
            RunsModifiedBy = new List<Run>();
			ActivityHistories = new List<ActivityHistory>();
			UserParameters = new List<UserParameter>();
            PublishedVersions = new List<PublishedVersion>();

            SignatureConfigs = new List<SignatureConfig>();
            SignaturesSignedBy = new List<Signature>();
            ActionHistoryFilters = new List<ActionHistoryFilter>();

            SupportedInstrumentTypes = new List<InstrumentTypeSolratoUser>();
		}

		public Guid UserId { get; set; }
		public string IdentityName { get; set; }
		public string FullName { get; set; }
		public byte[] RowVersion { get; set; }

		/// <summary>
		/// Private setters let outside code change the contents but not swap the collection
		/// instance.
		/// </summary>
		public virtual ICollection<EvaluationData> EvaluationDatasModifiedBy { get; private set; }
		public virtual ICollection<EvaluationData> EvaluationDatasCreatedBy { get; private set; }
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
		public virtual ICollection<FavoriteFolder> FavoriteFolders { get; private set; }
		public virtual ICollection<MethodTemplate> MethodTemplatesCreatedBy { get; private set; }
        public virtual ICollection<MethodTemplateVersion> PublishedMethodTemplatesCreatedBy
        {
            get { return _publishedMethodTemplatesCreatedBy; }
            private set { _publishedMethodTemplatesCreatedBy = value; }
        }
        public virtual ICollection<EvaluationTemplateVersion> PublishedEvaluationTemplatesCreatedBy
        {
            get { return _publishedEvaluationTemplatesCreatedBy; }
            private set { _publishedEvaluationTemplatesCreatedBy = value; }
        }
        public virtual ICollection<MethodTemplate> MethodTemplatesModifiedBy { get; private set; }
        public virtual ICollection<MethodTemplateVersion> PublishedMethodTemplatesModifiedBy
        {
            get { return _publishedMethodTemplatesModifiedBy; }
            private set { _publishedMethodTemplatesModifiedBy = value; }
        }
        public virtual ICollection<EvaluationTemplateVersion> PublishedEvaluationTemplatesModifiedBy
        {
            get { return _publishedEvaluationTemplatesModifiedBy; }
            private set { _publishedEvaluationTemplatesModifiedBy = value; }
        }
		public virtual ICollection<Run> RunsCreatedBy { get; private set; }
		public virtual ICollection<Run> RunsModifiedBy { get; private set; }
		/// <summary>
		/// ActivityHistory points back to its user through its SolratoUser property.
		/// </summary>
		public virtual ICollection<ActivityHistory> ActivityHistories { get; private set; }
		public virtual ICollection<UserParameter> UserParameters { get; private set; }
		public virtual MarkerTemplateLastUsed LastUsedMarkerTemplate { get; set; }
		public virtual ICollection<SignatureConfig> SignatureConfigs { get; private set; }
		public virtual ICollection<Signature> SignaturesSignedBy { get; private set; }
		/// <summary>
		/// Each ActionHistoryFilter refers back to this user through its SolratoUser property.
		/// </summary>
		public virtual ICollection<ActionHistoryFilter> ActionHistoryFilters { get; private set; }
        /// <summary>
        /// Unlike the other NonSerialized-backed collections, this one has a public setter, so
        /// callers may replace it, including with null.
        /// </summary>
        public virtual ICollection<PublishedVersion> PublishedVersions
        {
            get { return _publishedVersions; }
            set { _publishedVersions = value; }
        }
		/// <summary>
		/// Also publicly settable, unlike most collections here, so the constructor's empty list
		/// can be replaced from outside.
		/// </summary>
		public virtual ICollection<InstrumentTypeSolratoUser> SupportedInstrumentTypes { get; set; }
	}
}
