/*
 * Fills one caller-supplied FitSettingsEntity from a model XML element. Attributes give the
 * identifier, name and fit purpose, and child elements give the description, model type,
 * expression, variable and injection mode. The template and report parameter collections are then
 * read from the same element by their own map classes.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    /// <summary>
    /// DefaultFittingModelEntityMap
    /// </summary>
    public class DefaultFittingModelEntityMap
    {
        #region Properties

        private Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity Entity { get; set; }

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Initializes a new instance of the DefaultFittingModelEntityMap class.
        /// </summary>
        /// <param name="entity">FitSettingsEntity</param>
        public DefaultFittingModelEntityMap(FitSettingsEntity entity)
        {
            Entity = entity;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Open
        /// </summary>
        /// <param name="element">XElement</param>
        /// <returns>flag</returns>
        public bool Open(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // The explicit string casts give null when an attribute or element is absent. So
            // Identifier, Name, Description, Expression and Variable can end up null without any
            // error.
            Entity.Identifier = (string)element.Attribute("Identifier");
            Entity.Name = (string)element.Attribute("Name");
            // Enum.Parse throws ArgumentNullException if FitPurpose is absent and
            // ArgumentException if the text is not a member of the enum. ModelType below behaves
            // the same way.
            Entity.FitPurpose = (FitPurposeDal)Enum.Parse(typeof(FitPurposeDal), (string)element.Attribute("FitPurpose"));
            Entity.Description = (string)element.Element("Description");
            Entity.ModelType = (ModelTypeDal)Enum.Parse(typeof(ModelTypeDal), (string)element.Element("ModelType"));
            Entity.Expression = (string)element.Element("Expression");
            Entity.Variable = (string)element.Element("Variable");

            // Unlike the required enums above, a missing Injection element does not fail. It
            // defaults to Always.
            if (element.Elements("Injection").Any())
            {
                Entity.Injection = (ParameterInjection)Enum.Parse(typeof(ParameterInjection), (string)element.Element("Injection"));
            }
            else
            {
                Entity.Injection = ParameterInjection.Always;
            }

            // New collections replace any earlier ones, so parameters from a previous Open on the
            // same entity are discarded.
            Entity.TemplateParameters = new TemplateParameterCollectionEntity();
            TemplateParameterCollectionEntityMap templateParameterMap = new TemplateParameterCollectionEntityMap(Entity.TemplateParameters);
            templateParameterMap.Open(element);

            Entity.ReportParameters = new ReportParameterCollectionEntity();
            ReportParameterCollectionEntityMap reportParameterMap = new ReportParameterCollectionEntityMap(Entity.ReportParameters);
            reportParameterMap.Open(element);

            // GroupingMode is not read from the XML. Every entity opened here gets Serial.
            Entity.GroupingMode = KineticGroupingModeDal.Serial;
            return true;
        }

        #endregion
    }
}
