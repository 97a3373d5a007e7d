/*
 * An ordered list of report parameter items, with a Clone that copies each item.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters
{
    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        /// <summary>
        /// Builds a new list of item clones, so the copy shares no list or item objects with this
        /// one; a null Items, or a null entry in it, throws NullReferenceException.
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
