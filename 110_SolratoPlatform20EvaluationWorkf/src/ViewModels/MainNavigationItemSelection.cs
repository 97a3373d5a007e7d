/*
 * Main navigation targets, with separate GxP variants for the new-evaluation and open-evaluation
 * steps; values are numbered 0 to 9 in declared order.
 */
namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public enum MainNavigationItemSelection
    {
        NewEvaluation,
        NewGxPEvaluation,
        OpenEvaluationStep,
        OpenGxPEvaluationStep,
        EvaluationStep,
        ManageProcedures,
        GxPUsers,
        GxPPreferences,
        PreferencesStep,
        OpenRecentEvaluationStep
    }
}
