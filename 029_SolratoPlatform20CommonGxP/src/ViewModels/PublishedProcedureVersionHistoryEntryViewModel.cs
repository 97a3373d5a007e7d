/*
 * Turns one published version into a read-only history row. The version number and statuses become
 * strings, dates are converted to local time, and the creator's full and identity names are
 * copied. Two commands forward the version's procedure id and number to IShowMethodCallback to
 * open its analysis or evaluation method. The Has flags tell the view whether each method name is
 * present.
 */
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class PublishedProcedureVersionHistoryEntryViewModel : PropertyChangedNotifier
    {
        public string Version { get; }
        public string Status { get; }
        public DateTime EffectiveDate { get; }
        public string User { get; }
        public string UserName { get; }
        public DateTime Date { get; }
        public string RunMethod { get; }

        /// <summary>
        /// A null, empty or whitespace name counts as no method.
        /// </summary>
        public bool HasRunMethod { get { return !String.IsNullOrWhiteSpace(RunMethod); } }

        public string EvaluationMethod { get; }

        public bool HasEvaluationMethod { get { return !String.IsNullOrWhiteSpace(EvaluationMethod); } }

        public string Comment { get; }

        public ICommand ViewRunMethodCommand { get; }
        public ICommand ViewEvaluationMethodCommand { get; }

        public PublishedStatus SavedStatus { get; }

        public bool IsImmobilization { get; }
        public bool HasBothEvaluationAndRun { get { return this.HasEvaluationMethod && this.HasRunMethod; } }
        public string RunMethodDisplayString {
            // IsImmobilization picks the label; it is set from the method template type at the end
            // of the constructor.
            get { if (this.IsImmobilization) {
                    return "Immobilization method";
                } else {
                    return "Analysis method"; } } }

        public string EvaluationMethodDisplayString
        {
            get
            {
                return "Evaluation method";
            }
        }

        public PublishedProcedureVersionHistoryEntryViewModel(PublishedVersion publishedversion, IShowMethodCallback callback)
        {
            Version = publishedversion.VersionNumber.ToString();
            EffectiveDate = publishedversion.EffectiveDate.LocalDateTime;
            // A version without a creator leaves both User and UserName null.
            User = publishedversion.CreatedBy?.FullName;
            UserName = publishedversion.CreatedBy?.IdentityName;
            Date = publishedversion.CreatedDate.LocalDateTime;
            RunMethod = publishedversion.MethodTemplateName;
            EvaluationMethod = publishedversion.EvaluationTemplateName;
            Comment = publishedversion.Comment;
            // SavedStatus keeps the stored Status value, while Status shows
            // PublishedVersionStatus, which is a separate field.
            SavedStatus = publishedversion.Status;
            Status = publishedversion.PublishedVersionStatus.ToString();

            // The lambdas capture publishedversion, so a command run later still opens this row's
            // procedure id and version number.
            ViewRunMethodCommand = new DelegateCommand(() => { callback.ShowRunMethod(publishedversion.PublishedProcedureId, publishedversion.VersionNumber); });
            ViewEvaluationMethodCommand = new DelegateCommand(() => { callback.ShowEvaluationMethod(publishedversion.PublishedProcedureId, publishedversion.VersionNumber); });
            this.IsImmobilization = publishedversion.MethodTemplateVersion.MethodTemplateType == MethodTemplateType.Immobilization;
        }
    }
}
