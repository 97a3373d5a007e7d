/*
 * Requests made by a view model, chiefly opening runs with an evaluation method given in one of
 * three forms. These match MainModel's OpenRuns methods, but they take browse items rather than
 * run ids. It also covers previewing a predefined method, refreshing the tree view, and launching
 * the predefined method editor with a feature manager and an archive configuration key.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public interface IOpenItemCallback
    {
        void OpenRunsWithEvaluationMethod(IEnumerable<IBrowseDataItem> runs, Guid evaluationMethodId);
        void OpenRunsWithPredefinedEvaluationMethod(IEnumerable<IBrowseDataItem> runs, PredefinedEvaluationMethodFile predefinedEvaluationMethodFile);
        void OpenRunsWithPublishedProcedureEvaluationMethod(IEnumerable<IBrowseDataItem> runs, Guid publishedProcedureId, int publishedProcedureVersion);
        void PreviewMethod(PredefinedEvaluationMethodFile evaluationMethod);
        void RefreshTreeView();
        void OpenPredefinedMethodEditor(IFeatureManager featureManager, string predefinedEvaluationMethodsArchiveConfigurationKey);
    }
}
