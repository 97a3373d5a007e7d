/*
 * Backs a service-mode menu. Its commands open the program data folder, force full garbage
 * collections, and manage machine-learning prediction models through the data manager. Destructive
 * or database-wide actions first ask for Yes/No confirmation and stop on anything but Yes.
 * Creating the predefined models file asks for one model file per application type and then a
 * target path; any cancel aborts before any work starts. The file is then written on a background
 * task behind an indeterminate progress window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public class ServiceModeSettingsViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Default name suggested by the save and open dialogs. Its extension also builds the save
        /// filter.
        /// </summary>
        private const string PredefinedPredictionModelsFileName = "PredefinedPredictionModels.zip";

        private readonly IMachineLearningForServiceModeDataManager _machineLearningDataManager;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;

        public DelegateCommand OpenProgramDataFolderCommand { get; }
        public DelegateCommand GarbageCollectCommand { get; }
        public DelegateCommand RemoveAllPredictionModelsCommand { get; }
        public DelegateCommand AddPredefinedPredictionModelsCommand { get; }
        public DelegateCommand AddFakedPredictionModelsCommand { get; }
        public DelegateCommand CreatePredefinedPredictionModelsFileCommand { get; }
        public DelegateCommand UpdatePredefinedMethodsFileCommand { get; }
        public bool IsMachineLearningServiceModeMenuVisible { get; }

        public ServiceModeSettingsViewModel(IMachineLearningForServiceModeDataManager machineLearningDataManager,
                                            IDialogService dialogService, IProgressService progressService, bool isMachineLearningServiceModeMenuVisible)
        {
            _machineLearningDataManager = machineLearningDataManager;
            _dialogService = dialogService;
            _progressService = progressService;

            OpenProgramDataFolderCommand = new DelegateCommand(OpenProgramDataFolder);
            GarbageCollectCommand = new DelegateCommand(GarbageCollect);
            RemoveAllPredictionModelsCommand = new DelegateCommand(RemoveAllPredictionModels);
            AddPredefinedPredictionModelsCommand = new DelegateCommand(AddPredefinedPredictionModels);
            AddFakedPredictionModelsCommand = new DelegateCommand(AddFakedPredictionModels);
            CreatePredefinedPredictionModelsFileCommand = new DelegateCommand(CreatePredefinedPredictionModelsFile);
            UpdatePredefinedMethodsFileCommand = new DelegateCommand(UpdatePredefinedMethodsFile);

            IsMachineLearningServiceModeMenuVisible = isMachineLearningServiceModeMenuVisible;
        }

        private static void OpenProgramDataFolder()
        {
            BusyMouseCursor.Show();
            Process.Start(Folders.Solrato());
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.GC.Collect", Justification = "Enables debugging of memory leaks.")]
        private static void GarbageCollect()
        {
            BusyMouseCursor.Show();

            // CompactOnce reverts to the default after the next blocking full collection, so it is
            // set again on every pass. Each pass collects all generations and waits for
            // finalizers, whose released objects can then be reclaimed by the next pass.
            for (int i = 0; i < 3; i++)
            {
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect(GC.MaxGeneration);
                GC.WaitForPendingFinalizers();
            }
        }

        private void RemoveAllPredictionModels()
        {
            // Only an explicit Yes proceeds. No, or closing the box, cancels.
            if (_dialogService.ShowMessageBoxYesNo("Are you sure you want to remove all prediction models from the database?" +
                                                   "\nThey will be deleted permanently for all users and not possible to recover.") != DialogResponse.Yes)
            {
                return;
            }

            BusyMouseCursor.Show();

            // Runs synchronously on the calling thread, with only the busy cursor as feedback.
            _machineLearningDataManager.RemoveAllPredictionModels();
        }
        private void AddPredefinedPredictionModels()
        {
            if (_dialogService.ShowMessageBoxYesNo("Are you sure you want to add predefined prediction models to the database?" +
                                                   "\nThey will added for all users.") != DialogResponse.Yes)
            {
                return;
            }

            BusyMouseCursor.Show();

            // Runs synchronously after confirmation, like the removal.
            _machineLearningDataManager.AddPredefinedPredictionModels();
        }
        private void AddFakedPredictionModels()
        {
            if (_dialogService.ShowMessageBoxYesNo("Are you sure you want to add faked prediction models to the database?" +
                                                   "\nThey will added for all users.") != DialogResponse.Yes)
            {
                return;
            }

            BusyMouseCursor.Show();

            // Runs synchronously after confirmation, like the other model commands.
            _machineLearningDataManager.AddFakedPredictionModels();
        }

        private async void CreatePredefinedPredictionModelsFile()
        {
            // One model file is asked for per application type, except Default; adding an enum
            // value adds another dialog.
            List<MachineLearningPredictionModelApplicationType> machineLearningPredictionModelTypes = ((MachineLearningPredictionModelApplicationType[])Enum.GetValues(
                                                                                                           typeof(MachineLearningPredictionModelApplicationType))
                                                                                                       )
                                                                                                        .Where(t => t != MachineLearningPredictionModelApplicationType.Default)
                                                                                                        .ToList();
            // Maps each application type to the model file path the user picked.
            var predictionModelsFileNameMap = new Dictionary<MachineLearningPredictionModelApplicationType, string>();

            foreach (MachineLearningPredictionModelApplicationType machineLearningPredictionModelType in machineLearningPredictionModelTypes)
            {
                // Each dialog starts with an empty name, and the ref argument returns the chosen
                // path.
                var intitialFileName = string.Empty;

                bool? dialogResult = _dialogService.ShowOpenFromFileDialog(ref intitialFileName, "Solrato Insight prediction model file (*.BIDpredmodel) |*.BIDpredmodel",
                                                                           ".BIDpredmodel",
                                                                           "Open prediction model from file - " + PredictionModelTypeDisplayNames.GetDisplayName(machineLearningPredictionModelType));

                // Cancelling any one dialog (a null or false result) abandons the whole command,
                // so a partial map is never used.
                if (dialogResult != true)
                {
                    return;
                }

                predictionModelsFileNameMap.Add(machineLearningPredictionModelType, intitialFileName);
            }

            // The constant has no directory, so the name stays as is. With ".zip" the filter
            // becomes "Solrato Insight prediction models file (*.zip) |*.zip".
            var predefinedPredictionModelsFileName = Path.GetFileName(PredefinedPredictionModelsFileName);
            string predefinedPredictionModelsFileNameExtension = Path.GetExtension(PredefinedPredictionModelsFileName);
            string filter = "Solrato Insight prediction models file (*" + predefinedPredictionModelsFileNameExtension + ") |*" + predefinedPredictionModelsFileNameExtension;
            // On success the ref variable holds the chosen full path, used as the output path and,
            // reduced to a file name, as the progress caption.
            bool? saveToFileDialogResult = _dialogService.ShowSaveToFileDialog(ref predefinedPredictionModelsFileName, filter, predefinedPredictionModelsFileNameExtension, "Create predefined prediction models file");

            if (saveToFileDialogResult != true)
            {
                return;
            }

            BusyMouseCursor.Show();

            try
            {
                string windowTitle = "Creating predefined prediction models file";
                _progressService.Show(windowTitle, Path.GetFileName(predefinedPredictionModelsFileName), false);
                _progressService.UpdateIndeterminate();
                // The file is written on a thread-pool task so the UI stays responsive.
                await Task.Run(() => _machineLearningDataManager.CreatePredefinedPredictionModelsFile(predictionModelsFileNameMap, predefinedPredictionModelsFileName));
            }
            finally
            {
                // The progress window closes even if creation throws. Because the method is async
                // void, such an exception is not returned to any caller.
                _progressService.Close();
            }
        }

        private void UpdatePredefinedMethodsFile()
        {
            // Two open dialogs run in turn, each starting from a default file name. Cancelling
            // either one stops the command.
            var predefinedPredictionModelsFileName = PredefinedPredictionModelsFileName;
            
            bool? openPredefinedPredictionModelsFileDialogResult = _dialogService.ShowOpenFromFileDialog(ref predefinedPredictionModelsFileName, "Solrato Insight predefined prediction models file (*.zip) |*.zip",
                                                                                                         ".zip", "Open Solrato Insight predefined prediction models file");

            if (openPredefinedPredictionModelsFileDialogResult != true)
            {
                return;
            }

            var predefinedMethodsFileName = "PredefinedMethods.zip";

            bool? openPredefinedMethodsFileDialogResult = _dialogService.ShowOpenFromFileDialog(ref predefinedMethodsFileName, "Solrato Insight predefined methods file (*.zip) |*.zip",
                                                                                                ".zip", "Open Solrato Insight predefined methods file");

            if (openPredefinedMethodsFileDialogResult != true)
            {
                return;
            }

            BusyMouseCursor.Show();

            // Runs synchronously; the methods file is passed first and the prediction models file
            // second.
            _machineLearningDataManager.UpdatePredefinedMethodsFile(predefinedMethodsFileName, predefinedPredictionModelsFileName);
        }
    }
}
