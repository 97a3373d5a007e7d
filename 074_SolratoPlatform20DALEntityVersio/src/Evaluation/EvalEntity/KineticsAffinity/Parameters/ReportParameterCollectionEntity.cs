/*
 * Holds report parameter items and copies them one level deep.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Each item is copied through its own Clone, so editing an item in the copy leaves the
        /// original unchanged; a null Items list throws.
        /// </summary>
        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
