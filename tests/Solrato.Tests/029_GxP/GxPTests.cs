/*
 * Covers GxP signing rules with real models and two small interface implementations. It checks
 * signature configurations and their round trip through the entity mappers, and which users may
 * still sign a step. It also checks when applying a signature is refused, and how artifact and
 * published-version statuses are derived and shown. Users serves the mapper and NoCallback serves
 * the published-procedure view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Mapping;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.GxP
{
    /// <summary>
    /// Converts between the two user types by copying the identity name and full name, so a user
    /// mapped there and back keeps both.
    /// </summary>
    internal sealed class Users : ISignatureUserProvider
    {
        public SolratoUser GetSolratoUser(SignatureUser u) => new SolratoUser { IdentityName = u.IdentityName, FullName = u.FullName };
        public SignatureUser GetSignatureUser(SolratoUser u) => new SignatureUser(u.IdentityName, u.FullName);
    }

    /// <summary>
    /// Both callbacks do nothing; the tests only read the view model's commands' CanExecute.
    /// </summary>
    internal sealed class NoCallback : IEditPublishedProcedureViewModel
    {
        public void EditPublishedProcedure() { }
        public void WithdrawPublishedProcedure() { }
    }

    public class SignatureConfigurationTests
    {
        private static readonly SignatureUser Ann = new SignatureUser("DOM\\ann", "Ann");

        /// <summary>
        /// The expected order shows that added reviews go in ahead of Approve, so index 1 holds QA,
        /// and moving QA after its successor changes nothing because Approve stays last. Adding a
        /// step named Approve and removing the final Approve step are both refused.
        /// </summary>
        [Fact]
        public void ReviewsGoBeforeTheSingleApproveStepWhichStaysLast()
        {
            var config = DefaultSignaturesConfigCreator.CreateDefaultEvaluationSignaturesConfigModel();
            config.AddReviewSignatureConfig("Review", new List<SignatureUser> { Ann });
            config.AddReviewSignatureConfig("QA", new List<SignatureUser> { Ann });
            var qa = config.SignatureConfigs[1];

            config.MoveReviewSignatureAfter(qa);

            Assert.Equal(new[] { "Review", "QA", "Approve" }, config.SignatureConfigs.Select(c => c.Purpose));
            Assert.Throws<ArgumentException>(() => config.AddReviewSignatureConfig("Approve", new List<SignatureUser>()));
            Assert.Throws<InvalidOperationException>(() => config.RemoveReviewSignature(config.SignatureConfigs.Last()));
        }

        [Theory]
        [InlineData(true, ArtifactType.EvaluationVersion)]
        [InlineData(false, ArtifactType.RegulatedProcedureVersion)]
        public void StoredConfigurationKeepsArtifactKindAndStepOrder(bool evaluation, ArtifactType stored)
        {
            // After the added Review the entity holds two steps, so the default configuration has
            // only the Approve step. Its users are emptied here, and after mapping Review sits at
            // order index 0 and Approve at 1.
            SignaturesConfigModelBase config = evaluation
                ? (SignaturesConfigModelBase)DefaultSignaturesConfigCreator.CreateDefaultEvaluationSignaturesConfigModel()
                : DefaultSignaturesConfigCreator.CreateDefaultProcedureSignaturesConfigModel();
            config.IsEnabled = true;
            config.SignatureConfigs[0].AuthorizedUsers = new List<SignatureUser>();
            config.AddReviewSignatureConfig("Review", new List<SignatureUser> { Ann });
            // The configuration mapper wraps a per-step mapper that resolves authorized users
            // through Users in both directions.
            var mapper = new SignaturesConfigMapper(new SignatureConfigMapper(new Users()));

            var entity = mapper.MapToEntity(config);
            // Mapping back must restore the evaluation or procedure model type, the enabled flag
            // and the review's user.
            var back = mapper.MapToModel(entity);

            Assert.Equal(stored, entity.ArtifactType);
            Assert.Equal(new[] { 0, 1 }, entity.SignatureConfigs.Select(c => (int)c.OrderIndex));
            Assert.Equal(new[] { SignatureType.Review, SignatureType.Approve }, entity.SignatureConfigs.Select(c => c.SignatureType).ToArray());
            Assert.IsType(config.GetType(), back);
            Assert.True(back.IsEnabled);
            Assert.Equal("DOM\\ann", back.SignatureConfigs[0].AuthorizedUsers.Single().IdentityName);
        }
    }

    public class WhoMaySignTests
    {
        private static readonly SignatureUser A = new SignatureUser("a", "A");
        private static readonly SignatureUser B = new SignatureUser("b", "B");
        private static readonly SignatureUser C = new SignatureUser("c", "C");

        /// <summary>
        /// Builds a new list on each call holding a single Review step that A, B and C may all
        /// sign.
        /// </summary>
        private static List<SignatureConfigModelBase> Steps()
        {
            var review = ReviewSignatureConfigModel.CreateWithNewId();
            review.Purpose = "Review";
            review.AuthorizedUsers = new List<SignatureUser> { A, B, C };
            return new List<SignatureConfigModelBase> { review };
        }

        /// <summary>
        /// The expected text joins the identities of the users on every remaining step. With
        /// CurrentUser, modifier c is dropped and a and b remain. When c is both the current user
        /// and the modifier, nothing remains. With OtherUsers, both the current user b and the
        /// modifier c are dropped, leaving a.
        /// </summary>
        [Theory]
        [InlineData(ActiveSignaturesFilter.CurrentUser, "b", "c", "a,b")]
        [InlineData(ActiveSignaturesFilter.CurrentUser, "c", "c", "")]
        [InlineData(ActiveSignaturesFilter.OtherUsers, "b", "c", "a")]
        public void TheLastModifierNeverSigns(ActiveSignaturesFilter filter, string current, string modifier, string expected)
        {
            var me = new[] { A, B, C }.Single(u => u.IdentityName == current);

            var open = UnavailableSignatureConfigRemover.RemoveUnavailableConfigsBasedOnUsers(filter, Steps(), me, modifier).ToList();

            Assert.Equal(expected, string.Join(",", open.SelectMany(s => s.AuthorizedUsers).Select(u => u.IdentityName)));
        }

        [Fact]
        public void SigningRefusesTheAuthorAndProceduresForGxPUsersOrAdminsOnly()
        {
            // The session user is b with an empty string array; the evaluation was last modified
            // by b, the procedure by c.
            var model = new SigningModel(null, null, new SessionUser("b", "B", new string[0]), true);
            var byBob = new EvaluationBrowseData { ModifiedByUserIdentityName = "b" };
            var procedure = new PublishedProcedureBrowseData { ModifiedByUserIdentityName = "c" };
            var approve = ApproveSignatureConfigModel.CreateWithNewId();
            var own = new ArtifactWithSignaturesModel(byBob, EvaluationSignaturesModel.CreateWithNewId(Guid.NewGuid(), 1), Steps(), model, model, true);
            var proc = new ArtifactWithSignaturesModel(procedure, ProcedureSignaturesModel.CreateWithNewId(Guid.NewGuid(), 1), Steps(), model, model, true);

            // Both attempts to sign are refused: the evaluation because its signer b is also its
            // last modifier, the procedure because b is neither a GxP user nor an admin.
            // IsSigningAuthorized still holds for the evaluation, so that check alone does not
            // apply the author rule.
            Assert.Throws<ValidationException>(() => own.ApplySignature(approve, true, "ok"));
            Assert.Throws<ValidationException>(() => proc.ApplySignature(approve, true, "ok"));
            Assert.True(own.IsSigningAuthorized());
            Assert.False(proc.IsSigningAuthorized());
        }
    }

    public class StatusTests
    {
        /// <summary>
        /// A draft is Draft whether or not it is GxP; a non-draft, non-GxP evaluation has status
        /// None.
        /// </summary>
        [Theory]
        [InlineData(true, true, ArtifactStatus.Draft)]
        [InlineData(true, false, ArtifactStatus.Draft)]
        [InlineData(false, false, ArtifactStatus.None)]
        public void EvaluationStatusComesFromTheDataLayerDraftFlag(bool draft, bool gxp, ArtifactStatus expected)
        {
            var dal = new EvaluationBrowseDataDal { IsDraftVersion = draft, IsGxPEvaluation = gxp, VersionNumber = 2, ModifiedByUser = new SolratoUser { IdentityName = "DOM\\ann", FullName = "Ann" } };
            var item = BrowseDataMapper.CreateEvaluationBrowseData(dal);
            // Built with null; for a draft, AppliedSignatures still answers with an empty list.
            var provider = new ArtifactSignatureDataProvider(null);

            Assert.Equal(expected, provider.ArtifactStatus(item));
            Assert.Equal("DOM\\ann", item.ModifiedByUserIdentityName);
            if (draft)
            {
                Assert.Empty(provider.AppliedSignatures(item));
            }
        }

        [Theory]
        [InlineData(PublishedVersionStatus.Pending, "Pending date")]
        [InlineData(PublishedVersionStatus.PendingSignature, "Pending signature")]
        [InlineData(PublishedVersionStatus.RejectedSignature, "Rejected")]
        [InlineData(PublishedVersionStatus.Active, "Active")]
        public void VersionStatusDisplayText(PublishedVersionStatus status, string text)
        {
            Assert.Equal(text, status.ToDisplayString());
        }

        /// <summary>
        /// Version 2 drives the commands. A Cancelled/Withdrawn version cannot be withdrawn again
        /// but can be edited. A Pending one can be withdrawn but not edited, and an Active one
        /// allows both.
        /// </summary>
        [Theory]
        [InlineData(PublishedStatus.Cancelled, PublishedVersionStatus.Withdrawn, false, true)]
        [InlineData(PublishedStatus.None, PublishedVersionStatus.Pending, true, false)]
        [InlineData(PublishedStatus.None, PublishedVersionStatus.Active, true, true)]
        public void WithdrawnProceduresCannotBeWithdrawnAgainAndPendingOnesCannotBeRevised(
            PublishedStatus stored, PublishedVersionStatus shown, bool canWithdraw, bool canEdit)
        {
            var procedure = new PublishedProcedure { Name = "P" };
            var now = DateTimeOffset.Now;
            procedure.PublishedVersions.Add(new PublishedVersion { VersionNumber = 1, CreatedDate = now, EffectiveDate = now, Status = PublishedStatus.None, PublishedVersionStatus = PublishedVersionStatus.Inactive });
            procedure.PublishedVersions.Add(new PublishedVersion { VersionNumber = 2, CreatedDate = now, EffectiveDate = now, Status = stored, PublishedVersionStatus = shown });

            var vm = new PublishedProcedureViewModel(procedure, new NoCallback(), null);

            Assert.Equal(canWithdraw, vm.WithdrawCommand.CanExecute(null));
            Assert.Equal(canEdit, vm.EditCommand.CanExecute(null));
            // VersionStatus is the enum name of version 2's status, not version 1's Inactive.
            Assert.Equal(shown.ToString(), vm.VersionStatus);
        }

        /// <summary>
        /// The binder and quality prediction features are refused for regulated procedures while
        /// curve analysis passes. The message is null exactly when the features are accepted.
        /// </summary>
        [Theory]
        [InlineData(EvaluationFeatureEntityType.PlotFeatureValue, (byte)PlotFeatureEntityValue.BinderPrediction, false)]
        [InlineData(EvaluationFeatureEntityType.KineticsAffinityFeatureValue, (byte)KineticsAffinityFeatureEntityValue.QualityPrediction, false)]
        [InlineData(EvaluationFeatureEntityType.PlotFeatureValue, (byte)PlotFeatureEntityValue.CurveAnalysis, true)]
        public void PredictionMethodsCannotBePublished(EvaluationFeatureEntityType type, byte value, bool publishable)
        {
            var (success, message) = EvaluationTemplateSupportManager.IsSupportedInRegulatedProcedure(
                new[] { new FeatureForEvaluation { Type = type, Value = value } });

            Assert.Equal(publishable, success);
            Assert.Equal(publishable, message == null);
        }
    }
}
