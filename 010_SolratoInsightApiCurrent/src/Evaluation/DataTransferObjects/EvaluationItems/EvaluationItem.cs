/*
 * One evaluation item: its type as EnumData, its name, two status flags, shared curve groups and
 * tables, and per-kind content in EvaluationItemTypeSpecific. No list is created here, so
 * CurveGroups and Tables start null.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Versioning;

             // ReSharper disable CheckNamespace
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItem
    {
        public EnumData EvaluationItemType { get; set; }
        public string Name { get; set; }
        public bool IsRegulated { get; set; }
        public bool HasPendingResultUpdates { get; set; }
        public List<CurveGroup> CurveGroups { get; set; }
        public List<Table> Tables { get; set; }
        public EvaluationItemTypeSpecific EvaluationItemTypeSpecific { get; set; }
        /// <summary>
        /// The Settings type here binds to the EvaluationItems.Settings class, because name lookup
        /// checks the enclosing namespace before the sibling DataTransferObjects.Settings
        /// namespace.
        /// </summary>
        public Settings Settings { get; set; }
    }
}
