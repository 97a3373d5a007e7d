/*
 * Keeps a fit model's template parameters in a list and copies them two levels deep. The
 * collection clones each item, and each item clones its fit options.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Parameters
{
    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Returns a new list of cloned items, so the copy and the original can be edited apart.
        /// Items must be non-null.
        /// </summary>
        public TemplateParameterCollectionEntity Clone()
        {
            return new TemplateParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone()),
            };
        }
    }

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
        /// MemberwiseClone copies every field first. FitOptions is then replaced by its own copy,
        /// so its Fit and StartValue lists are not shared. FitOptions must be non-null. Any other
        /// reference-typed field stays shared with the original.
        /// </summary>
        public TemplateParameterItemEntity Clone()
        {
            var clone = (TemplateParameterItemEntity)this.MemberwiseClone();
            clone.FitOptions = FitOptions.Clone();
            return clone;
        }
    }
}
