/*
 * Drives the curve marker editor view model against a real marker manager whose committed
 * definitions model the test holds, so asserts can tell pending edits from committed ones. The
 * test class is itself the editor's callback and counts how often it is told of a commit. Each
 * test builds its own editor on the shared manager, adds a marker through the add command, then
 * applies, cancels or checks the rejection. The generic proxy class at the end records interface
 * calls by method name and returns whatever its handler gives; the prediction model editor tests
 * use it too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels;
using Xunit;

namespace Solrato.Tests.MarkerDefinitionsEditor
{
    /// <summary>
    /// The curve marker editor: markers are added inside an edit session on the marker manager and
    /// reach the evaluation only when Apply commits them. No dialog service is given: its interface
    /// names WPF types that Mono cannot load, so the paths that ask or warn are not run here.
    /// </summary>
    public class MarkerDefinitionsEditorTests : IMarkerDefinitionsEditorViewModelCallback
    {
        /// <summary>
        /// Raised once by Apply and never by Close without Apply.
        /// </summary>
        private int _commits;
        /// <summary>
        /// Passed to the manager as its committed state; CommittedNames reads it, so it stays empty
        /// until Apply.
        /// </summary>
        private readonly MarkerDefinitionsModel _committed = new MarkerDefinitionsModel();
        private readonly MarkerManager _manager;

        public MarkerDefinitionsEditorTests()
        {
            // The assignments entity gets an empty list, so the assignments model starts with no
            // assignments.
            _manager = new MarkerManager(new MarkerTemplatesModel(null), _committed,
                new MarkerAssignmentsModel(new MarkerAssignmentsEntity { MarkerAssignmentEntities = new List<MarkerAssignmentEntity>() }));
        }

        void IMarkerDefinitionsEditorViewModelCallback.MarkerDefinitionEditsCommitted() => _commits++;

        /// <summary>
        /// A fresh editor on the shared manager, with this test as callback and a non-GxP feature.
        /// </summary>
        private MarkerDefinitionsEditDialogViewModel Editor() =>
            new MarkerDefinitionsEditDialogViewModel(_manager, new MarkerTemplatesModel(null), new MarkerTemplatesModel(null), (IDialogService)null, this, GxPFeature.CreateNonGxPFeature());

        /// <summary>
        /// Only curve markers are read; definitions of other types are not counted.
        /// </summary>
        private IEnumerable<string> CommittedNames => _committed.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker).Select(m => m.Name);

        [Fact]
        public void AddedMarker_IsTrimmed_AndCommittedOnApply()
        {
            var editor = Editor();
            // The surrounding spaces are expected to be gone from the stored name.
            editor.NewMarkerName = "  Peak  ";
            editor.NewMarkerDescription = "Top of the curve";
            editor.AddNewMarkerCommand.Execute(null);

            Assert.Equal(new[] { "Peak" }, editor.MarkerDefinitions.Select(m => m.Name));
            // A successful add closes the add panel.
            Assert.False(editor.IsAddNewMarkerActive);
            // The marker so far lives only in the edit session.
            Assert.Empty(CommittedNames);

            editor.ApplyAndCloseCommand.Execute(null);

            Assert.Equal(new[] { "Peak" }, CommittedNames);
            Assert.Equal(1, _commits);
            // Apply also ends the manager's edit session.
            Assert.False(_manager.IsEditing);
        }

        [Fact]
        public void BlankName_IsRejectedWithoutMessage_AndPanelStaysOpen()
        {
            var editor = Editor();
            // The panel is opened by hand so the assert below can see that it stays open after the
            // rejected add.
            editor.IsAddNewMarkerActive = true;
            editor.NewMarkerName = "   ";
            // A name of only whitespace adds nothing and flags no change.
            editor.AddNewMarkerCommand.Execute(null);

            Assert.Empty(editor.MarkerDefinitions);
            Assert.True(editor.IsAddNewMarkerActive);
            Assert.False(editor.HasChanges);
        }

        [Fact]
        public void Cancel_RollsBackTheSession()
        {
            var editor = Editor();
            editor.NewMarkerName = "Peak";
            editor.AddNewMarkerCommand.Execute(null);

            // Closing without Apply drops the added marker, ends the session and makes no
            // callback.
            editor.CloseCommand.Execute(null);

            Assert.Empty(CommittedNames);
            Assert.Equal(0, _commits);
            Assert.False(_manager.IsEditing);
        }
    }

    /// <summary>
    /// Test stand-in for an interface: every call is recorded by name and answered by the handler.
    /// </summary>
    internal sealed class Fake<T> : RealProxy where T : class
    {
        /// <summary>
        /// Takes the called method's name and arguments and returns the value the call yields.
        /// </summary>
        private readonly Func<string, object[], object> _handler;

        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Callers use this transparent proxy as a T, and every call on it arrives at Invoke.
        /// </summary>
        public T Instance => (T)GetTransparentProxy();

        public Fake(Func<string, object[], object> handler) : base(typeof(T))
        {
            _handler = handler;
        }

        public override IMessage Invoke(IMessage msg)
        {
            // Property accessors also arrive here as method calls, under their get_ and set_
            // names, so handlers switch on those names.
            var call = (IMethodCallMessage)msg;
            Calls.Add(call.MethodName);
            // The handler's result becomes the return value; no out parameters are set (null
            // array, count 0).
            return new ReturnMessage(_handler(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
        }
    }
}
