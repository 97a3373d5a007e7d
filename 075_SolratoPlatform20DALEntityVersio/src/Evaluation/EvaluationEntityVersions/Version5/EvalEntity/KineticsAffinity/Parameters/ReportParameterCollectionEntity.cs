/*
 * Keeps a fit's report parameter items in a list and copies the list item by item.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Each item is cloned, so editing an item in the copy does not reach the original. Items
        /// must be non-null.
        /// </summary>
        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone()),
            };
        }
    }

    public class ReportParameterItemEntity
    {
        public string Name { get; set; }

        public string Unit { get; set; }

        public ParameterFormat Format { get; set; }

        public string Expression { get; set; }

        public bool Displayed { get; set; }

        public bool TableDisplayed { get; set; }

        /// <summary>
        /// Shallow copy: strings are immutable, and every other field is copied as it stands. A
        /// reference-typed Format would be shared by both copies.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)this.MemberwiseClone();
        }
    }
}
