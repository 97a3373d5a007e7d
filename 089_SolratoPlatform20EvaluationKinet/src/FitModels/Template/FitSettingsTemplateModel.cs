/*
 * Holds a fit settings template: name, fit purpose, identifier and an ordered list of template
 * parameters.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    public class FitSettingsTemplateModel
    {
        public string Name { get; set; }

        public FitPurpose FitPurpose { get; set; }

        public string Identifier { get; set; }

        /// <summary>
        /// Set only in the constructor, so a new instance starts with an empty, non-null list that
        /// callers fill.
        /// </summary>
        public List<TemplateParameterItemTemplateModel> TemplateParameters { get; private set; }

        public FitSettingsTemplateModel()
        {
            TemplateParameters = new List<TemplateParameterItemTemplateModel>();
        }        
    }
}
