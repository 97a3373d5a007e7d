/*
 * Presents read-only details of an evaluation: the published procedure it uses, its own name,
 * version, folder, authorship, modification date, status and applied signatures, and one overview
 * view model per run. Every property reads the EvaluationPropertiesModel on each access. Missing
 * metadata is replaced with empty strings or null, or with the unsaved-evaluation text. Because
 * nothing is cached, UpdateAfterEvaluationChanged only needs to raise notifications for all
 * properties for the view to pick up new values. The Runs collection is built once in the
 * constructor and is not rebuilt by that update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public class EvaluationPropertiesDetailsViewModel : PropertyChangedNotifier
    {
        private const string UnsavedEvaluationText = "N/A (unsaved evaluation)";
        private readonly EvaluationPropertiesModel _model;
        private ObservableCollection<EvaluationPropertiesRunOverviewViewModel> _runs;
        private readonly ISecurityHandler _securityHandler;

        public string PublishedProcedureName => _model.PublishedVersionModel.Name;

        public string PublishedProcedureVersion => Formatter.FormatInteger(_model.PublishedVersionModel.VersionNumber);
        public int PublishedProcedureVersionAsNumber => _model.PublishedVersionModel.VersionNumber;

        public string PublishedProcedurePath => _model.PublishedVersionModel.Path;

        public string PublishedProcedureCreatedByFullName => _model.PublishedVersionModel.CreatedByFullName;

        public string PublishedProcedureCreatedByIdentityName => _model.PublishedVersionModel.CreatedByIdentityName;

        public string PublishedProcedureEffectiveDate => Formatter.FormatDateWithoutSeconds(PublishedProcedureEffectiveDateTimeOffset);
        public DateTimeOffset PublishedProcedureEffectiveDateTimeOffset => _model.PublishedVersionModel.EffectiveDate;
        public bool IsGxPPublishedProcedure => _model.IsGxPPublishedProcedure;

        public string EvaluationName
        {
            get
            {
                // Missing metadata also counts as unsaved, so the null-name check below is reached
                // only for metadata that exists and has been saved.
                if (IsNewUnsavedEvalaution())
                {
                    return UnsavedEvaluationText;
                }
                if (_model.EvaluationMetadata?.Name == null)
                {
                    return string.Empty;
                }
                return _model.EvaluationMetadata.Name;
            }
        }

        public string EvaluationVersion
        {
            get
            {
                var versionNumber = _model.EvaluationMetadata?.VersionNumber;
                if (versionNumber == null)
                {
                    return string.Empty;
                }
                return Formatter.FormatInteger(_model.EvaluationMetadata.VersionNumber.Value);
            }
        }
        /// <summary>
        /// This checks the name rather than the version number. Metadata with a version but no name
        /// gives null here, while EvaluationVersion would still show the number.
        /// </summary>
        public int? EvaluationVersionAsNumber
        {
            get
            {
                if (_model.EvaluationMetadata?.Name == null)
                {
                    return null;
                }
                return _model.EvaluationMetadata.VersionNumber;
            }
        }

        public string EvaluationFolderPath
        {
            get
            {
                if (IsNewUnsavedEvalaution())
                {
                    return UnsavedEvaluationText;
                }
                // Both parts are required and are joined with a backslash. For example,
                // FullFolderPath "Projects\Binding" and Name "Run1" give "Projects\Binding\Run1".
                if (_model.EvaluationMetadata?.FullFolderPath == null || _model.EvaluationMetadata.Name == null)
                {
                    return string.Empty;
                }
                return $"{_model.EvaluationMetadata.FullFolderPath}\\{_model.EvaluationMetadata.Name}";
            }
        }

        public string CreatedBy => _model.EvaluationMetadata?.SolratoUserCreatedBy == null ? string.Empty : _model.EvaluationMetadata.SolratoUserCreatedBy.FullName;

        public string ModifiedBy => _model.EvaluationMetadata?.SolratoUserModifiedBy == null ? string.Empty : _model.EvaluationMetadata.SolratoUserModifiedBy.FullName;

        /// <summary>
        /// The identity name comes from the user who last modified the evaluation, not from the
        /// creator.
        /// </summary>
        public string IdentityName => _model.EvaluationMetadata?.SolratoUserModifiedBy == null ? string.Empty : _model.EvaluationMetadata.SolratoUserModifiedBy.IdentityName;

        public DateTimeOffset? EvaluationModifiedDate {
            get
            {
                if (_model.EvaluationMetadata == null)
                {
                    return null;
                }
                // MinValue and MaxValue are treated as no date set, so LastModifiedTime shows
                // nothing instead of an extreme date.
                if (_model.EvaluationMetadata.ModifiedDate == DateTimeOffset.MinValue || _model.EvaluationMetadata.ModifiedDate == DateTimeOffset.MaxValue)
                {
                    return null;
                }
                return new DateTimeOffset?(_model.EvaluationMetadata.ModifiedDate);
            }
        }

        public string LastModifiedTime
        {
            get
            {
                if (EvaluationModifiedDate == null)
                {
                    return string.Empty;
                }
                // A non-null EvaluationModifiedDate means the metadata exists here. The raw
                // ModifiedDate is formatted with date and time in the current culture.
                return Formatter.FormatDate(_model.EvaluationMetadata.ModifiedDate, CultureInfo.CurrentCulture);
            }
        }

        public string SoftwareName => _model.EvaluationMetadata == null ? string.Empty : _model.EvaluationMetadata.SoftwareName;
        public string SoftwareVersion => _model.EvaluationMetadata == null ? string.Empty : _model.EvaluationMetadata.SoftwareVersion;

        public string EvaluationStatus => _model.EvaluationMetadata?.ArtifactStatusProvider?.ArtifactStatus() ?? string.Empty;

        /// <summary>
        /// Each access builds new SignatureViewModel instances from the provider. Missing metadata
        /// or a missing provider gives an empty sequence.
        /// </summary>
        public IEnumerable<SignatureViewModel> AppliedSignatures =>
            (_model.EvaluationMetadata?.AppliedSignaturesProvider?.GetAppliedSignatures() ?? Enumerable.Empty<AppliedSignature>()).Select(s => new SignatureViewModel(s));

        public ObservableCollection<EvaluationPropertiesRunOverviewViewModel> Runs => _runs;

        internal EvaluationPropertiesDetailsViewModel(EvaluationPropertiesModel model, ISecurityHandler securityHandler)
        {
            // The model is required. securityHandler has no null check here and is passed on to
            // each run view model.
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _securityHandler = securityHandler;
            // Builds the collection now so that Runs never returns null to a binding.
            CreateRuns();
        }

        public void UpdateAfterEvaluationChanged()
        {
            RaiseAllPropertiesChanged();
        }

        private void CreateRuns()
        {
            _runs = new ObservableCollection<EvaluationPropertiesRunOverviewViewModel>();
            foreach (var item in _model.RunMetadataModels())
            {
                // Every run view model receives the total run count (for example, 3 when there are
                // three runs), together with the GxP flag and the security handler.
                var viewModel = new EvaluationPropertiesRunOverviewViewModel(item, _model.RunMetadataModels().Count(), _model.IsGxPPublishedProcedure, _securityHandler);
                _runs.Add(viewModel);
            }
        }

        private bool IsNewUnsavedEvalaution()
        {
            if (_model.EvaluationMetadata == null || _model.EvaluationMetadata.IsNewUnsavedEvaluation)
            {
                return true;
            }
            return false;
        }
    }
}
