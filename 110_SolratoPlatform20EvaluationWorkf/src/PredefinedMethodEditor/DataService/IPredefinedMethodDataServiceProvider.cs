/*
 * Converts report point definitions between stored entities and models. MainModel implements it by
 * forwarding both directions to its template data manager, and the factory hands it to the
 * predefined method parser and saver.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService
{
    public interface IPredefinedMethodDataServiceProvider
    {
        ReportPointDefinitionsModel ReportPointDefinitionsModelFromEntity(
            List<ReportPointDefinitionEntity> entities);

        List<ReportPointDefinitionEntity> ReportPointDefinitionEntitiesFromModel(
            ReportPointDefinitionsModel model);
    }
}
