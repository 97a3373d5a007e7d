/*
 * Declares the callback interfaces and enums that the evaluation-creation view models use to
 * report back to their owners without referencing them directly. SelectRunsViewModel implements
 * IEvaluationSearchCallback and forwards its two calls to an IRunBrowseViewModelCallback.
 * SelectPredefinedMethodViewModel raises OpenMethodRequested on a grid double-click and hands an
 * IOpenItemCallback to each method row it builds.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Models;
using BrowseData = Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public interface ICreateNewSelectionCallback
    {
        void SelectedMethodChanged();
    }

    public enum CreationStep
    {
        SelectRuns,
        SelectMethod
    }

    /// <summary>
    /// Each Open method pairs the runs with one way of naming the method: a Guid, a predefined
    /// method file, or a published procedure identified by both its id and its version.
    /// </summary>
    public interface IOpenItemCallback
    {
        void OpenRunsWithEvaluationMethod(IEnumerable<BrowseData.IBrowseDataItem> runs, System.Guid evaluationMethodId);
        
        void OpenRunsWithPredefinedEvaluationMethod(
            IEnumerable<BrowseData.IBrowseDataItem> runs,
            PredefinedEvaluationMethodFile predefinedEvaluationMethodFile);

        void OpenRunsWithPublishedProcedureEvaluationMethod(
            IEnumerable<BrowseData.IBrowseDataItem> runs,
            System.Guid publishedProcedureId,
            int publishedProcedureVersion);

        void PreviewMethod(PredefinedEvaluationMethodFile evaluationMethod);
    }

    public interface IRunBrowseViewModelCallback
    {
        void SelectedRunsChanged();
        bool CanOpen();
        void OpenRequested();
        void NavigateToEvaluationTemplateBrowserRequested();
    }

    public interface IEvaluationMethodSelectionCallback
    {
        void OpenMethodRequested();
        void MethodTabChanged();
    }

    public enum MainNavigationItemSelection
    {
        NewEvaluation,
        OpenEvaluationStep,
        EvaluationStep,
        ManageProcedures,
        GxPUsers,
        GxPSignatures,
        Settings,
        ServiceMode,
        OpenRecentEvaluationStep
    }

    public interface ILoadPredefinedMethodsArchiveInServiceModeCallback
    {
        void LoadPredefinedMethodsArchiveInServiceMode();
    }

    /// <summary>
    /// Internal, unlike the other callbacks, so only code in this assembly can implement or call
    /// it.
    /// </summary>
    internal interface IEvaluationSearchCallback
    {
        void SelectedItemChanged();
        void OpenItem();
    }
}
