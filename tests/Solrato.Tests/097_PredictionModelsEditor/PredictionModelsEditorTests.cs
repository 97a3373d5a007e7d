/*
 * Exercises the panel that adds a prediction model as a copy of a stored model's version. The data
 * manager is a Fake whose handler answers by method name: a model list, an unordered version list,
 * a name check and the add, whose arguments it records. Any other call throws, so an unexpected
 * call fails the test. The test class is the panel's callback and keeps the id it reports, and
 * AddPanel opens a panel and points it at the stored model before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels;
using Solrato.Tests.MarkerDefinitionsEditor;
using Xunit;

namespace Solrato.Tests.PredictionModelsEditor
{
    /// <summary>
    /// Adding a prediction model as a copy of a stored model's version, through the add panel.
    /// (No dialog service: its interface names WPF types Mono cannot load, so the taken-name
    /// warning is not run here.)
    /// </summary>
    public class PredictionModelsEditorTests : IAddPredictionModelViewModelCallback
    {
        /// <summary>
        /// The model the panel copies; it is the second entry in the models info, named Screen.
        /// </summary>
        private static readonly Guid Stored = Guid.NewGuid();
        private static readonly Guid Created = Guid.NewGuid();
        /// <summary>
        /// Each AddPredictionModel call's arguments: source model id, version, name and
        /// description, as the assert shows.
        /// </summary>
        private readonly List<object[]> _adds = new List<object[]>();
        private Guid _added;

        void IAddPredictionModelViewModelCallback.PredictionModelAdded(Guid addedPredictionModelId) => _added = addedPredictionModelId;

        private AddPredictionModelViewModel AddPanel()
        {
            var data = new Fake<IMachineLearningForPredictionModelsEditorDataManager>((name, args) =>
            {
                switch (name)
                {
                    case "GetPredictionModelsInfo":
                        return new[] { new PredictionModelInfoModel(Guid.NewGuid(), "Other", ""), new PredictionModelInfoModel(Stored, "Screen", "") };
                    case "GetPredictionModelVersionsInfo":
                        // The versions come back unordered (1, 3, 2), and the panel is expected to
                        // preselect 3, the highest.
                        return new[] { 1, 3, 2 }.Select(v => new PredictionModelVersionInfoModel(v, DateTimeOffset.Now, "user", "")).ToList();
                    case "IsPredictionModelNameNotUnique":
                        // Only the name Screen counts as taken, so the copy's name passes.
                        return (string)args[0] == "Screen";
                    case "AddPredictionModel":
                        _adds.Add(args);
                        return Created;
                }
                // Any member not listed above fails, and the exception names it.
                throw new NotSupportedException(name);
            });
            // The panel is made active, then pointed at the stored model.
            var panel = new AddPredictionModelViewModel(data.Instance, null, this) { IsAddPredictionModelActive = true };
            panel.Update(Stored, -1);
            return panel;
        }

        [Fact]
        public void Add_CopiesNewestVersionOfSelectedModel()
        {
            var panel = AddPanel();
            panel.Name = "Screen copy";
            panel.Description = "for tests";

            // The newest version is selected even though the data manager lists it second.
            Assert.Equal(3, panel.SelectedVersionModelRow.VersionNumber);
            Assert.True(panel.AddPredictionModelCommand.CanExecute(null));
            panel.AddPredictionModelCommand.Execute(null);

            // One add copies version 3 of the stored model under the new name and description.
            Assert.Equal(new object[] { Stored, 3, "Screen copy", "for tests" }, Assert.Single(_adds));
            Assert.Equal(Created, _added);
            // After the add, the callback has the id the data manager returned and the panel is
            // closed.
            Assert.False(panel.IsAddPredictionModelActive);
        }

        [Fact]
        public void TooLongName_BlocksAdd()
        {
            var panel = AddPanel();
            // One character over MaxNameLength disables the command, and exactly MaxNameLength
            // enables it again, so the limit includes its own length.
            panel.Name = new string('n', AddPredictionModelViewModel.MaxNameLength + 1);

            Assert.False(panel.AddPredictionModelCommand.CanExecute(null));
            panel.Name = new string('n', AddPredictionModelViewModel.MaxNameLength);
            Assert.True(panel.AddPredictionModelCommand.CanExecute(null));
        }
    }
}
