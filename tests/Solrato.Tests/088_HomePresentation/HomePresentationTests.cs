using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.HomePresentation.ViewModels;
using Xunit;

namespace Solrato.Tests.HomePresentation
{
    public class HomePresentationTests
    {
        // Export gate used by every export tool of the evaluation screen. Only the branches that show
        // no dialog are run here: the dialog service names WPF types, which Mono cannot load.
        [Theory]
        [InlineData(UnsavedChangesStatus.None)]
        [InlineData(UnsavedChangesStatus.UnsavedVersionChanges)]
        public void ExportGoesOnWithoutDialogWhenNothingBlocksIt(UnsavedChangesStatus unsaved)
        {
            var viewModel = new EvaluationUnsavedChangesCheckerViewModel(new Checker { Pending = PendingResultUpdatesStatus.None, Unsaved = unsaved }, null);

            Assert.False(viewModel.HasPendingResultUpdatesCheckAndDisplayMessage());
            Assert.False(viewModel.HasUnsavedChangesThatTheUserWantsToSave());
        }

        [Fact]
        public void ItemNameMustDifferFromOtherItemsIgnoringCaseAndSpaces()
        {
            var own = new Named("Plot 1");
            var validation = new ValidationEvaluationItemName(new Names(own, new Named("Kinetics")));

            Assert.Equal(StringValidationProblemType.NotUnique, validation.Validate(own, " KINETICS ").ValidationProblem);
            Assert.True(validation.Validate(own, "Plot 1").IsValid);
        }

        private sealed class Checker : IEvaluationUnsavedChangesChecker
        {
            public PendingResultUpdatesStatus Pending { get; set; }
            public UnsavedChangesStatus Unsaved { get; set; }
            public bool HasUnsavedChangesIgnoreReportExportSettings => Unsaved != UnsavedChangesStatus.None;
            public bool HasDraftVersion => false;
            public PendingResultUpdatesStatus PendingResultUpdatesPreventingExportStatus => Pending;
            public UnsavedChangesStatus UnsavedChangesPreventingGxPExportStatus => Unsaved;
        }

        private sealed class Named : IEvaluationItemNameProvider
        {
            public Named(string name) { Name = name; }
            public string Name { get; }
        }

        private sealed class Names : IEvaluationItemNameProviders
        {
            public Names(params IEvaluationItemNameProvider[] names) { EvaluationItemNameProviders = names; }
            public IReadOnlyCollection<IEvaluationItemNameProvider> EvaluationItemNameProviders { get; }
        }
    }
}
