/*
 * Covers three view models of the evaluation home screen, with small fakes in place of their
 * services. The export gate runs against a checker with no pending result updates. The item-name
 * validator runs against a fixed list of item names. The new-item page gets a marker manager and a
 * solvent correction model built from empty entities, so each view model can be built without a
 * run. The fakes at the end return fixed values and ignore what they are given.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.HomePresentation.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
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
            // Pending is fixed at None and only the unsaved status varies. Even with
            // UnsavedVersionChanges, the gate is expected to let the export go on without asking
            // the user.
            var viewModel = new EvaluationUnsavedChangesCheckerViewModel(new Checker { Pending = PendingResultUpdatesStatus.None, Unsaved = unsaved }, null);

            // Both checks return false, meaning nothing blocks the export and there is nothing the
            // user is asked to save first.
            Assert.False(viewModel.HasPendingResultUpdatesCheckAndDisplayMessage());
            Assert.False(viewModel.HasUnsavedChangesThatTheUserWantsToSave());
        }

        [Fact]
        public void ItemNameMustDifferFromOtherItemsIgnoringCaseAndSpaces()
        {
            // own is both in the list of names and the item being validated. Its own name "Plot 1"
            // passes, so the validator is expected to skip the item itself when comparing.
            var own = new Named("Plot 1");
            var validation = new ValidationEvaluationItemName(new Names(own, new Named("Kinetics")));

            // " KINETICS " differs from "Kinetics" only by case and the spaces around it, yet it
            // counts as already taken.
            Assert.Equal(StringValidationProblemType.NotUnique, validation.Validate(own, " KINETICS ").ValidationProblem);
            Assert.True(validation.Validate(own, "Plot 1").IsValid);
        }

        // The tiles of the new-item page, which the evaluation screen builds for every evaluation it
        // opens, take their titles from the part's string resources.
        [Fact]
        public void NewItemTilesAreTitledFromTheResources()
        {
            // A marker manager over empty templates and definitions and an assignment entity with
            // an empty list, which the solvent correction model below takes as its last argument.
            var markers = new MarkerManager(new MarkerTemplatesModel(null), new MarkerDefinitionsModel(),
                new MarkerAssignmentsModel(new MarkerAssignmentsEntity { MarkerAssignmentEntities = new List<MarkerAssignmentEntity>() }));
            var solventCorrection = new SolventCorrectionModel(new NoCurves(), new CurveRelationshipsModel(), null, new SolventCorrectionEntity(), markers);
            // The item model gets a run provider that reports no running run and a solvent
            // correction model whose curve provider yields no curves. The remaining arguments are
            // null or false.
            var model = new NewEvaluationItemModel(new NoRunRunning(), null, solventCorrection, false, false, false);

            var viewModel = new NewEvaluationItemViewModel(new SessionUser("user", "User", new string[0]), model, null, null);

            Assert.Equal("Report points", viewModel.CreateReportPointsItemViewModel.Title);
            Assert.Equal("Solvent correction", viewModel.CreateSolventCorrectionItemViewModel.Title);
        }

        private sealed class NoRunRunning : IRunStatusProvider
        {
            public bool IsAnyOpenedRunRunning => false;
        }

        private sealed class NoCurves : ISolventCorrectionDataProvider
        {
            public IEnumerable<ICurveDataModel> CurvesForSolventCorrection() => Enumerable.Empty<ICurveDataModel>();
            public void SetSolventCorrectedCurves(List<ICurveDataModel> curves) { }
        }

        /// <summary>
        /// Pending and Unsaved are settable so each test row can choose its statuses. Both
        /// export-preventing properties return them as set, and
        /// HasUnsavedChangesIgnoreReportExportSettings is true for any unsaved status other than
        /// None.
        /// </summary>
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

        /// <summary>
        /// Keeps the params array as the collection every candidate name is compared against,
        /// including the item being validated.
        /// </summary>
        private sealed class Names : IEvaluationItemNameProviders
        {
            public Names(params IEvaluationItemNameProvider[] names) { EvaluationItemNameProviders = names; }
            public IReadOnlyCollection<IEvaluationItemNameProvider> EvaluationItemNameProviders { get; }
        }
    }
}
