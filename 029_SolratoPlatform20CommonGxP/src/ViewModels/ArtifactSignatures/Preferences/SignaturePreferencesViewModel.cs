/*
 * Edits the signature settings of one signatures configuration: how many signatures it requires
 * (none, approve only, or approve plus one or two reviews), the name of each signature, and which
 * users may sign each one. The constructor loads state through MapFromModel from the configuration
 * model and the preferences model's user list, building one user view model per user. Those user
 * view models report role changes back through SignatureRoleChanged, which is forwarded to the
 * parent callback along with selection and validation changes. ApplyEdits writes the edits into
 * the configuration and reloads from it, and ResetEdits discards edits by reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Preferences
{
    /// <summary>
    /// Implements the user callback interface so that each SignaturePreferencesUserViewModel built
    /// in MapFromModel can receive this instance and report role changes.
    /// </summary>
    public class SignaturePreferencesViewModel : ValidationBase, ISignaturePreferencesUserViewModelCallback
    {
        #region Constants & Fields

        /// <summary>
        /// Used by MapFromModel when the configuration has no first or second review signature, so
        /// the name fields hold a value even before a review is added.
        /// </summary>
        private const string DefaultReview1SignatureName = "Review 1";
        private const string DefaultReview2SignatureName = "Review 2";
        /// <summary>
        /// Passed to ValidationString, which checks the trimmed signature name.
        /// </summary>
        private const int SignatureNameMaxLength = 20;

        /// <summary>
        /// Drives IsAnySignatures and the three Is...Signature flags, and selects the branch taken
        /// in MapToModel.
        /// </summary>
        private NumberAndTypeOfSignaturesChoice _numberOfSignatures;
        private readonly SignaturesConfigModelBase _signaturesConfig;
        private readonly SignaturesPreferencesModel _signaturesPreferencesModel;
        private readonly ISignaturePreferencesViewModelCallback _callback;
        /// <summary>
        /// Found in MapFromModel; a configuration without an approve signature makes MapFromModel
        /// throw, so UpdateApprove can use this field without a null check.
        /// </summary>
        private SignatureConfigModelBase _approveSignatureConfig;
        private bool _isSelected;
        private string _review1SignatureName;
        private string _review2SignatureName;
        private string _approveSignatureName;

        #endregion

        #region Properties

        /// <summary>
        /// The setter raises change notifications for the dependent flags and tells the parent that
        /// validation state may have changed. MapFromModel raises the notification for this
        /// property itself.
        /// </summary>
        public NumberAndTypeOfSignaturesChoice NumberOfSignatures
        {
            get => _numberOfSignatures;
            set
            {
                if (_numberOfSignatures == value)
                {
                    return;
                }

                _numberOfSignatures = value;
                this.RaisePropertyChanged(() => IsAnySignatures);
                this.RaisePropertyChanged(() => IsApproveSignature);
                this.RaisePropertyChanged(() => IsReview1Signature);
                this.RaisePropertyChanged(() => IsReview2Signature);
                RaiseHasValidationErrorChanged();
            }
        }

        /// <summary>
        /// Example: ApproveAndOneReview makes IsApproveSignature and IsReview1Signature true and
        /// IsReview2Signature false, while None makes all three false. IsAnySignatures uses the
        /// same condition as this flag.
        /// </summary>
        public bool IsApproveSignature => _numberOfSignatures != NumberAndTypeOfSignaturesChoice.None;

        public bool IsReview1Signature => _numberOfSignatures == NumberAndTypeOfSignaturesChoice.ApproveAndOneReview ||
            _numberOfSignatures == NumberAndTypeOfSignaturesChoice.ApproveAndTwoReview;

        public bool IsReview2Signature => _numberOfSignatures == NumberAndTypeOfSignaturesChoice.ApproveAndTwoReview;

        /// <summary>
        /// Each duplicate flag compares its name with the other two names using exact,
        /// case-sensitive string equality and no trimming.
        /// </summary>
        public bool IsApproveSignatureDublicate => _approveSignatureName.Equals(_review1SignatureName)
                                                   || _approveSignatureName.Equals(_review2SignatureName);

        public bool IsReview1SignatureDublicate => _review1SignatureName.Equals(_approveSignatureName)
                                                   || _review1SignatureName.Equals(_review2SignatureName);

        public bool IsReview2SignatureDublicate => _review2SignatureName.Equals(_approveSignatureName)
                                                   || _review2SignatureName.Equals(_review1SignatureName);
        
        public static string SignatureDublicate => "The signature name is already used by another signature";

        public bool IsAnySignatures => _numberOfSignatures != NumberAndTypeOfSignaturesChoice.None;

        /// <summary>
        /// Only a change to true notifies the callback, and it does so before the property change
        /// is raised. Clearing the flag only raises the notification.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                if (_isSelected)
                {
                    _callback.IsSelectedValueChangedToTrue(this);
                }
                this.RaisePropertyChanged(() => IsSelected);
            }
        }

        public string Name { get; }
        public List<SignaturePreferencesUserViewModel> SignatureSettingsUserViewModels { get; private set; }

        /// <summary>
        /// Builds one message for each active signature that no user is allowed to sign, in the
        /// order Review 1, Review 2, Approve. The result is empty when every active signature has
        /// at least one signer. Example: with ApproveAndTwoReview and no user marked IsReviewer2,
        /// one message is produced that names Review2SignatureName and Name.
        /// </summary>
        public IEnumerable<string> AtLeastOneUserMustBeAbleToSignErrors
        {
            get
            {
                var errors = new List<string>();

                var viewModels = SignatureSettingsUserViewModels;
                if (IsReview1Signature && !viewModels.Any(u => u.IsReviewer1))
                {
                    errors.Add("At least one user must be able to sign " + Review1SignatureName + " for " + Name + ".");
                }

                if (IsReview2Signature && !viewModels.Any(u => u.IsReviewer2))
                {
                    errors.Add("At least one user must be able to sign " + Review2SignatureName + " for " + Name + ".");
                }

                if (IsApproveSignature && !viewModels.Any(u => u.IsApprover))
                {
                    errors.Add("At least one user must be able to sign " + ApproveSignatureName + " for " + Name + ".");
                }

                return errors;
            }
        }

        /// <summary>
        /// Each name setter revalidates all three names rather than only its own, because a change
        /// can create or clear a duplicate on the other two. It then raises all three duplicate
        /// flags.
        /// </summary>
        public string Review1SignatureName
        {
            get => _review1SignatureName;
            set
            {
                _review1SignatureName = value;
                HandleSignatureNameValidation();

                this.RaisePropertyChanged(() => Review1SignatureName);
                this.RaisePropertyChanged(() => IsApproveSignatureDublicate);
                this.RaisePropertyChanged(() => IsReview1SignatureDublicate);
                this.RaisePropertyChanged(() => IsReview2SignatureDublicate);
            }
        }

        public string Review2SignatureName
        {
            get => _review2SignatureName;
            set
            {
                _review2SignatureName = value;
                HandleSignatureNameValidation();

                this.RaisePropertyChanged(() => Review2SignatureName);
                this.RaisePropertyChanged(() => IsApproveSignatureDublicate);
                this.RaisePropertyChanged(() => IsReview1SignatureDublicate);
                this.RaisePropertyChanged(() => IsReview2SignatureDublicate);
            }
        }

        public string ApproveSignatureName
        {
            get => _approveSignatureName;
            set
            {
                _approveSignatureName = value;
                HandleSignatureNameValidation();

                this.RaisePropertyChanged(() => ApproveSignatureName);
                this.RaisePropertyChanged(() => IsApproveSignatureDublicate);
                this.RaisePropertyChanged(() => IsReview1SignatureDublicate);
                this.RaisePropertyChanged(() => IsReview2SignatureDublicate);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: if Review1SignatureName is set to the current approve name, both
        /// Review1SignatureName and ApproveSignatureName get the duplicate error, and clearing the
        /// clash removes both errors. The parent is notified once after all three checks.
        /// </summary>
        private void HandleSignatureNameValidation()
        {
            HandleSignatureNameValidation(() => Review1SignatureName, _review1SignatureName, _review2SignatureName,
                _approveSignatureName);
            HandleSignatureNameValidation(() => Review2SignatureName, _review2SignatureName, _review1SignatureName,
                _approveSignatureName);
            HandleSignatureNameValidation(() => ApproveSignatureName, _approveSignatureName, _review1SignatureName,
                _review2SignatureName);
            RaiseHasValidationErrorChanged();
        }

        /// <summary>
        /// T only carries the property expression's type. HandleStringValidation in ValidationBase
        /// records the result for that property.
        /// </summary>
        private void HandleSignatureNameValidation<T>(
            System.Linq.Expressions.Expression<Func<T>> signatureNameProperty,
            string signatureName, string otherSignatureName1, string otherSignatureName2)
        {
            HandleStringValidation(signatureNameProperty,
                ValidateSignatureName(signatureName, otherSignatureName1, otherSignatureName2));
        }

        private void RaiseHasValidationErrorChanged()
        {
            _callback.HasValidationErrorChanged();
        }

        /// <summary>
        /// Length and content rules are checked on the trimmed name, but the duplicate check
        /// compares the untrimmed strings. As a result, "Review 1 " and "Review 1" are not treated
        /// as duplicates.
        /// </summary>
        private StringValidationResult ValidateSignatureName(string signatureName, string otherSignatureName1,
            string otherSignatureName2)
        {
            var validationString = new ValidationString(SignatureNameMaxLength);
            var validationResult = validationString.Validate(signatureName.Trim());

            if (!validationResult.IsValid)
            {
                return validationResult;
            }

            // The duplicate check runs only after the basic validation has passed. Its
            // DoesNotMatchOtherValue result is turned into the SignatureDublicate text by the
            // override below.
            if (signatureName == otherSignatureName1 || signatureName == otherSignatureName2)
            {
                return new StringValidationResult(false, false, validationString.MaxLength,
                    StringValidationProblemType.DoesNotMatchOtherValue);
            }

            return validationResult;
        }

        /// <summary>
        /// Only the duplicate problem type gets a custom message; every other problem uses the base
        /// class message.
        /// </summary>
        protected override string CreateStringValidationErrorMessageFromValidationResult(
            StringValidationResult stringValidationResult)
        {
            if (stringValidationResult.ValidationProblem == StringValidationProblemType.DoesNotMatchOtherValue)
            {
                return SignatureDublicate;
            }

            return base.CreateStringValidationErrorMessageFromValidationResult(stringValidationResult);
        }

        /// <summary>
        /// This value is recomputed from the configuration's current list on every access, so after
        /// reviews are added or removed it returns the first review config in list order at that
        /// moment.
        /// </summary>
        private SignatureConfigModelBase ReviewConfig1
        {
            get
            {
                var reviewConfigs = GetReviewConfigs(_signaturesConfig);
                if (reviewConfigs.Count < 1)
                {
                    return null;
                }

                return reviewConfigs[0];
            }
        }

        /// <summary>
        /// Returns the second review config only when exactly two exist, so with one review config
        /// this is null.
        /// </summary>
        private SignatureConfigModelBase ReviewConfig2
        {
            get
            {
                var reviewConfigs = GetReviewConfigs(_signaturesConfig);
                if (reviewConfigs.Count != 2)
                {
                    return null;
                }
                return reviewConfigs[1];
            }
        }

        private static List<SignatureConfigModelBase> GetReviewConfigs(SignaturesConfigModelBase signaturesConfig)
        {
            return signaturesConfig.SignatureConfigs.Where(c => c is ReviewSignatureConfigModel).ToList();
        }

        /// <summary>
        /// The fields must be set before DisplayName and MapFromModel run. DisplayName reads
        /// _signaturesConfig, and the NumberOfSignatures setter used by MapFromModel calls
        /// _callback.
        /// </summary>
        public SignaturePreferencesViewModel(SignaturesConfigModelBase signaturesConfig,
            SignaturesPreferencesModel signaturesPreferencesModel,
            ISignaturePreferencesViewModelCallback callback)
        {
            _signaturesConfig = signaturesConfig;
            _signaturesPreferencesModel = signaturesPreferencesModel;
            _callback = callback;
            Name = DisplayName;
            MapFromModel(signaturesConfig);
        }

        public void ApplyEdits()
        {
            MapToModel();
        }

        /// <summary>
        /// Reloads from the same configuration object, so edits not yet applied are lost and the
        /// name validation is rerun.
        /// </summary>
        public void ResetEdits()
        {
            MapFromModel(_signaturesConfig);
        }

        /// <summary>
        /// The name fields are set directly rather than through the setters, so validation runs
        /// once at the end instead of once per name. ReviewConfig1 and ReviewConfig2 read
        /// _signaturesConfig rather than the parameter, and every call here passes
        /// _signaturesConfig.
        /// </summary>
        private void MapFromModel(SignaturesConfigModelBase signaturesConfig)
        {
            NumberOfSignatures = GetNumberSignaturesFromModel(signaturesConfig);
            _review1SignatureName = ReviewConfig1?.Purpose ?? DefaultReview1SignatureName;
            _review2SignatureName = ReviewConfig2?.Purpose ?? DefaultReview2SignatureName;
            // An InvalidDataException here also escapes from the constructor, ResetEdits and
            // ApplyEdits.
            _approveSignatureConfig = signaturesConfig.SignatureConfigs.FirstOrDefault(c => c is ApproveSignatureConfigModel);
            if (_approveSignatureConfig == null)
            {
                throw new System.IO.InvalidDataException("The approve signature configuration must exist and should already have been created by default in the ArtifactSignaturesDataManager.");
            }

            _approveSignatureName = _approveSignatureConfig.Purpose;
            var userViewModels = new List<SignaturePreferencesUserViewModel>();

            // Users are listed by FullName, and each role flag is set when a user's IdentityName
            // appears among that signature's authorized users. The comparison with true turns a
            // missing config or list into false.
            foreach (var user in _signaturesPreferencesModel.AllUsers.OrderBy(u => u.FullName))
            {
                var isReviewer1 = ReviewConfig1?.AuthorizedUsers.Any(u => u.IdentityName == user.IdentityName) == true;
                var isReviewer2 = ReviewConfig2?.AuthorizedUsers.Any(u => u.IdentityName == user.IdentityName) == true;
                var isApprover = _approveSignatureConfig.AuthorizedUsers?.Any(u => u.IdentityName == user.IdentityName) == true;

                var userViewModel = new SignaturePreferencesUserViewModel(
                    user,
                    isReviewer1,
                    isReviewer2,
                    isApprover,
                    this);
                userViewModels.Add(userViewModel);
            }

            // The list is replaced as a whole, so user view models from an earlier load are no
            // longer referenced here.
            SignatureSettingsUserViewModels = userViewModels;

            this.RaisePropertyChanged(() => SignatureSettingsUserViewModels);
            this.RaisePropertyChanged(() => NumberOfSignatures);
            this.RaisePropertyChanged(() => Review1SignatureName);
            this.RaisePropertyChanged(() => Review2SignatureName);
            this.RaisePropertyChanged(() => ApproveSignatureName);

            HandleSignatureNameValidation();
        }

        /// <summary>
        /// A disabled configuration maps to None whatever its review count. Otherwise 0, 1 or 2
        /// review configs map to Approve, ApproveAndOneReview or ApproveAndTwoReview, and any other
        /// count throws.
        /// </summary>
        private NumberAndTypeOfSignaturesChoice GetNumberSignaturesFromModel(
            SignaturesConfigModelBase signaturesConfig)
        {
            if (!signaturesConfig.IsEnabled)
            {
                return NumberAndTypeOfSignaturesChoice.None;
            }

            switch (GetReviewConfigs(signaturesConfig).Count)
            {
                case 0:
                    return NumberAndTypeOfSignaturesChoice.Approve;
                case 1:
                    return NumberAndTypeOfSignaturesChoice.ApproveAndOneReview;
                case 2:
                    return NumberAndTypeOfSignaturesChoice.ApproveAndTwoReview;
                default:
                    throw new System.InvalidOperationException("Unhandled number of review configurations.");
            }
        }

        /// <summary>
        /// None only disables the configuration, so existing review configs and their users stay in
        /// the model, and it returns without reloading. The other choices enable the configuration,
        /// adjust the review configs, update the approve signature and then reload, so the view
        /// reflects the resulting model.
        /// </summary>
        private void MapToModel()
        {
            switch (NumberOfSignatures)
            {
                case NumberAndTypeOfSignaturesChoice.None:
                    _signaturesConfig.IsEnabled = false;
                    return;
                case NumberAndTypeOfSignaturesChoice.Approve:
                    _signaturesConfig.IsEnabled = true;
                    RemoveReview1AndReview2();
                    UpdateApprove();
                    break;
                case NumberAndTypeOfSignaturesChoice.ApproveAndOneReview:
                    _signaturesConfig.IsEnabled = true;
                    // Removing the second review first leaves at most one review config, which
                    // AddOrUpdateReview1 then updates, or adds if none exists.
                    RemoveReview2Only();
                    AddOrUpdateReview1();
                    UpdateApprove();
                    break;
                case NumberAndTypeOfSignaturesChoice.ApproveAndTwoReview:
                    _signaturesConfig.IsEnabled = true;
                    // ReviewConfig2 is evaluated only after Review 1 has been updated or added.
                    // Starting from zero reviews, the first call adds one, then ReviewConfig2 is
                    // null because the count is one, so the second call adds another.
                    AddOrUpdateReview1();
                    AddOrUpdateReview2();
                    UpdateApprove();
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            MapFromModel(_signaturesConfig);
        }

        /// <summary>
        /// Collects the users currently marked as reviewer 1 and passes them with the edited name.
        /// </summary>
        private void AddOrUpdateReview1()
        {
            var users = SignatureSettingsUserViewModels.Where(u => u.IsReviewer1).Select(v => v.SignatureUser)
                .ToList();
            AddOrUpdateReviewSignatureConfig(ReviewConfig1, Review1SignatureName, users);
        }

        private void AddOrUpdateReview2()
        {
            var users = SignatureSettingsUserViewModels.Where(u => u.IsReviewer2).Select(v => v.SignatureUser)
                .ToList();
            AddOrUpdateReviewSignatureConfig(ReviewConfig2, Review2SignatureName, users);
        }

        /// <summary>
        /// An existing config is updated in place, with its user list replaced. Otherwise a new
        /// review config is created through the configuration model.
        /// </summary>
        private void AddOrUpdateReviewSignatureConfig(SignatureConfigModelBase signatureConfig, string signatureName,
            List<SignatureUser> signatureUsers)
        {
            if (signatureConfig != null)
            {
                signatureConfig.Purpose = signatureName;
                signatureConfig.AuthorizedUsers = signatureUsers;
            }
            else
            {
                _signaturesConfig.AddReviewSignatureConfig(signatureName, signatureUsers);
            }
        }

        /// <summary>
        /// Updates the approve config in place with the edited name and the users currently marked
        /// as approver.
        /// </summary>
        private void UpdateApprove()
        {
            _approveSignatureConfig.Purpose = ApproveSignatureName;
            var users = SignatureSettingsUserViewModels.Where(u => u.IsApprover).Select(v => v.SignatureUser).ToList();
            _approveSignatureConfig.AuthorizedUsers = users;
        }

        /// <summary>
        /// Both configs are captured before anything is removed. Once the first is removed, the
        /// count drops to one, so ReviewConfig2 would return null and ReviewConfig1 would return
        /// the former second review.
        /// </summary>
        private void RemoveReview1AndReview2()
        {
            var review1 = ReviewConfig1;
            var review2 = ReviewConfig2;
            if (review1 != null)
            {
                _signaturesConfig.RemoveReviewSignature(review1);
            }
            if (review2 != null)
            {
                _signaturesConfig.RemoveReviewSignature(review2);
            }
        }

        private void RemoveReview2Only()
        {
            var review2 = ReviewConfig2;
            if (review2 != null)
            {
                _signaturesConfig.RemoveReviewSignature(review2);
            }
        }

        /// <summary>
        /// Only evaluation and procedure configurations get a name. Any other derived type throws,
        /// which makes the constructor fail.
        /// </summary>
        private string DisplayName
        {
            get
            {
                if (_signaturesConfig is EvaluationSignaturesConfigModel)
                {
                    return "Regulated evaluations";
                }
                if (_signaturesConfig is ProcedureSignaturesConfigModel)
                {
                    return "Regulated procedures";
                }
                throw new System.InvalidOperationException("Unhandled derived type of SignaturesConfigModelBase.");
            }
        }

        #endregion

        /// <summary>
        /// Called by a user view model when one of its role flags changes, and passed straight on
        /// to the parent callback.
        /// </summary>
        public void SignatureRoleChanged()
        {
            _callback.UserSignatureRoleChanged();
        }
    }
}
