/*
 * Builds an evaluation method from a stored evaluation entity and passes it to an
 * IEvaluationMethodSaveManager. CreateInitialEvaluationTemplateModel maps the entity to a template
 * model as it is. Saving maps the entity again, lets EvaluationMethodCreatorMapper apply the
 * chosen settings to that model, and hands the result to the save manager. Asking for a storage
 * location is a separate call to the same save manager.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation
{
    public class EvaluationMethodCreator
    {
        #region Properties

        private IEvaluationMethodSaveManager EvaluationMethodSaveManager { get; set; }

        private EvaluationEntity EvaluationEntity { get; set; }

        private ReportPointDefinitionsModel ReportPointDefinitionsModel { get; set; }

        /// <summary>
        /// ToList copies the definitions on each read, so a caller gets a snapshot that cannot
        /// alter the model through this property.
        /// </summary>
        public IReadOnlyCollection<ReportPointDefinitionModel> ReportPointDefinitions => ReportPointDefinitionsModel.ReportPointDefinitions.ToList().AsReadOnly();

        #endregion

        #region Constructors

        public EvaluationMethodCreator(IEvaluationMethodSaveManager evaluationMethodSaveManager, 
                                       EvaluationEntity evaluationEntity, 
                                       ReportPointDefinitionsModel reportPointDefinitions)
        {
            this.EvaluationMethodSaveManager = evaluationMethodSaveManager;
            this.EvaluationEntity = evaluationEntity;
            this.ReportPointDefinitionsModel = reportPointDefinitions;
        }

        #endregion

        #region Methods

        public EvaluationTemplateModel CreateInitialEvaluationTemplateModel()
        {
            return EvaluationTemplateMapper.MapToModel(EvaluationEntity);
        }

        private EvaluationTemplateModel CreateFinalEvaluationTemplateModel(EvaluationMethodCreatorSettings settings)
        {
            // The entity is mapped again here rather than reusing a model handed out earlier.
            EvaluationTemplateModel model = CreateInitialEvaluationTemplateModel();
            // Changes the model in place: it drops unselected items and their export items, sets
            // the active item, applies per-item group settings and gives every item a new id.
            EvaluationMethodCreatorMapper.PrepareEvaluationMethod(model, settings);

            return model;
        }

        public bool RequestEvaluationMethodLocation()
        {
            return EvaluationMethodSaveManager.RequestEvaluationTemplateLocation();
        }

        public void SaveEvaluationMethod(EvaluationMethodCreatorSettings settings)
        {
            EvaluationMethodSaveManager.SaveEvaluationMethod(CreateFinalEvaluationTemplateModel(settings));
        }

        #endregion
    }
}
