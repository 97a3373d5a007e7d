/*
 * Tests the report point definitions editor over a shared definitions model that holds one
 * "Capture level" definition, plus a fake data provider. Each test builds a fresh editor and adds
 * a definition through its command. It fills in the selected detail, saves it into the editor's
 * own list, and then applies. Only Apply copies the edits into the shared model, calls the test
 * class back as the commit callback and asks the provider to recreate all report points. The fake
 * returns null for RecreateAllReportPoints and a single Analyte injection choice for any other
 * call, so the detail's injection list has one entry.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;
using Solrato.Tests.MarkerDefinitionsEditor;
using Xunit;

namespace Solrato.Tests.ReportPointDefinitionsEditor
{
    /// <summary>
    /// The report point editor: definitions are edited in a clone and reach the evaluation, with
    /// its report points recreated, only when Apply commits them. (No dialog service: its interface
    /// names WPF types Mono cannot load, so removal, which asks first, is not run here. Rows and
    /// injection choices are sorted with Windows' CompareStringEx, so each list holds one entry.)
    /// </summary>
    public class ReportPointDefinitionsEditorTests : IReportPointDefinitionsEditorViewModelCallback
    {
        /// <summary>
        /// Incremented by the commit callback; a single Apply is expected to raise it exactly once.
        /// </summary>
        private int _commits;
        /// <summary>
        /// Committed definitions, shared by every editor a test builds; the existing "Capture
        /// level" gives new names something to collide with.
        /// </summary>
        private readonly ReportPointDefinitionsModel _definitions = new ReportPointDefinitionsModel(new[]
        {
            new ReportPointDefinitionModel("Capture level", 5, 5, false, InjectionDataModelType.Capture, NamedSubInjectionType.None, RelativePosition.BeforeEnd, "", true, false)
        });
        /// <summary>
        /// The lambda answers by call name, and the fake records the names so a test can check that
        /// recreation was requested.
        /// </summary>
        private readonly Fake<IReportPointDefinitionsEditorDataProvider> _data = new Fake<IReportPointDefinitionsEditorDataProvider>((name, args) =>
            name == "RecreateAllReportPoints" ? null : new[]
            {
                new InjectionTypeAndSubInjectionAndDissociationModel(new InjectionTypeAndSubInjectionModel(InjectionDataModelType.Analyte, NamedSubInjectionType.None), true)
            });

        void IReportPointDefinitionsEditorViewModelCallback.ReportPointEditsCommitted() => _commits++;

        /// <summary>
        /// Passes the test itself as the callback, so commits reach _commits; each call starts a
        /// fresh view model over the same provider and definitions.
        /// </summary>
        private ReportPointDefinitionsEditorViewModel Editor() =>
            new ReportPointDefinitionsEditorViewModel(new ReportPointDefinitionsEditorModel(_data.Instance, _definitions, false), false, null, this, GxPFeature.CreateNonGxPFeature());

        [Fact]
        public void NewDefinition_IsValidated_AddedAndCommittedOnApply()
        {
            var editor = Editor();
            editor.AddDefinition.Execute(null);
            var detail = (ReportPointDefinitionsEditorDetailViewModel)editor.SelectedDetail;

            // Differs from the existing "Capture level" only in case, yet saving is refused, so
            // the duplicate-name check ignores case.
            detail.Name = "capture LEVEL";
            Assert.False(detail.SaveChanges.CanExecute(null));
            detail.Name = "Late dissociation";
            // A negative relative time keeps saving disabled even though the name is now unique.
            detail.RelativeTime = "-1";
            Assert.False(detail.SaveChanges.CanExecute(null));
            detail.RelativeTime = "30";
            // Picks the position measured from dissociation end rather than from the cycle. An
            // injection type is then needed, and none is chosen yet, so saving is still off.
            detail.RelativePosition = ReportPointDefinitionsEditorDetailViewModel.RelativePositions
                .Single(p => !p.IsRelativeToCycle && p.Value == RelativePosition.BeforeDissociationEnd);
            Assert.False(detail.SaveChanges.CanExecute(null));
            detail.InjectionTypeAndSubInjection = detail.InjectionTypesAndSubInjections[0].Value;
            detail.SaveChanges.Execute(null);

            // Saving only updates the editor's list; the shared model does not know the name until
            // Apply.
            Assert.Equal("Late dissociation", editor.CustomReportPointDefinitions.Single().Name);
            Assert.False(_definitions.NameExists("Late dissociation"));

            // Apply writes the definition with the chosen Analyte injection and 30 s, fires one
            // commit and requests report point recreation.
            editor.ApplyAndCloseCommand.Execute(null);

            var added = _definitions.GetReportPointDefinition("Late dissociation");
            Assert.Equal(InjectionDataModelType.Analyte, added.InjectionType);
            Assert.Equal(30f, added.RelativeTime);
            Assert.Equal(1, _commits);
            Assert.Contains("RecreateAllReportPoints", _data.Calls);
        }

        [Fact]
        public void CycleRelativeDefinition_IsSavedWithoutInjectionType()
        {
            var editor = Editor();
            editor.AddDefinition.Execute(null);
            var detail = (ReportPointDefinitionsEditorDetailViewModel)editor.SelectedDetail;
            detail.Name = "Cycle start";
            // A new definition starts relative to the cycle, which is why it can be saved without
            // choosing an injection type.
            Assert.True(detail.IsRelativeToCycle);
            detail.SaveChanges.Execute(null);
            editor.ApplyAndCloseCommand.Execute(null);

            var added = _definitions.GetReportPointDefinition("Cycle start");
            // Cycle-relative definitions are stored with no injection type and the AfterStart
            // position.
            Assert.Equal(InjectionDataModelType.None, added.InjectionType);
            Assert.Equal(RelativePosition.AfterStart, added.RelativePosition);
        }
    }
}
