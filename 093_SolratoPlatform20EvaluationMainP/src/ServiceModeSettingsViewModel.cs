/*
 * Backs the service-mode settings page with three commands: opening the application's program-data
 * folder, forcing full garbage collections, and adding faked prediction models after a yes/no
 * confirmation. The machine learning manager and the dialog service are used only by the last
 * command. IsMachineLearningServiceModeMenuVisible is fixed at construction.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public class ServiceModeSettingsViewModel : PropertyChangedNotifier
    {
        private readonly IMachineLearningForServiceModeDataManager _machineLearningDataManager;
        private readonly IDialogService _dialogService;

        public DelegateCommand OpenProgramDataFolderCommand { get; }

        public DelegateCommand GarbageCollectCommand { get; }

        public DelegateCommand AddFakedPredictionModelsCommand { get; }

        public bool IsMachineLearningServiceModeMenuVisible { get; }

        public ServiceModeSettingsViewModel(IMachineLearningForServiceModeDataManager machineLearningDataManager,
            IDialogService dialogService,
            bool isMachineLearningServiceModeMenuVisible)
        {
            _machineLearningDataManager = machineLearningDataManager;
            _dialogService = dialogService;

            OpenProgramDataFolderCommand = new DelegateCommand(OpenProgramDataFolder);
            GarbageCollectCommand = new DelegateCommand(GarbageCollect);
            AddFakedPredictionModelsCommand = new DelegateCommand(AddFakedPredictionModels);
            IsMachineLearningServiceModeMenuVisible = isMachineLearningServiceModeMenuVisible;
        }

        private static void OpenProgramDataFolder()
        {
            BusyMouseCursor.Show();

            // Starting a folder path through the shell opens that folder in the file browser.
            System.Diagnostics.Process.Start(Folders.Solrato());
        }

        private static void GarbageCollect()
        {
            BusyMouseCursor.Show();

            // Runs three passes. CompactOnce resets after a compacting blocking collection, so it
            // is set again before each full collection. WaitForPendingFinalizers lets objects
            // released by finalizers be reclaimed on the next pass.
            for (var k = 0; k < 3; k++)
            {
                System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                System.GC.Collect(System.GC.MaxGeneration);
                System.GC.WaitForPendingFinalizers();
            }
        }

        private void AddFakedPredictionModels()
        {
            // Any answer other than yes/OK returns before the busy cursor is shown or anything is
            // added.
            if (_dialogService.ShowMessageBoxYesNo("Are you sure you want to add faked prediction models to the database?\nThey will added for all users.") != DialogResponse.YesOrOk)
            {
                return;
            }

            BusyMouseCursor.Show();
            _machineLearningDataManager.AddFakedPredictionModels();
        }
    }
}
