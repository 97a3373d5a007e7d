/*
 * Describes one fit template parameter: its name, how it is fitted and with which options, and
 * what it maps to. It also holds its start value expression, format, unit, description, injection,
 * and three visibility flags.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterItemEntity
    {
        public string Name { get; set; }

        public ParameterFitDal Fit { get; set; }

        public bool Positive { get; set; }

        public ParameterFitOptionsEntity FitOptions { get; set; }

        public MapParameterTo MapTo { get; set; }

        public string StartValueExpression { get; set; }

        public ParameterFormat Format { get; set; }

        public string Unit { get; set; }

        public string Description { get; set; }

        public ParameterInjection Injection { get; set; }

        public bool Visible { get; set; }
        
        public bool Displayed { get; set; }
        
        public bool TableDisplayed { get; set; }
        

        /// <summary>
        /// Shallow copy by MemberwiseClone, except that FitOptions gets its own Clone; a null
        /// FitOptions throws NullReferenceException.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var result = (TemplateParameterItemEntity) MemberwiseClone();
            result.FitOptions = FitOptions.Clone();
            return result;
        }
    }
}
