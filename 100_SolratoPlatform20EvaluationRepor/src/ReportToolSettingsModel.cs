/*
 * Wraps a stored report tool settings entity, so that Comment and the two include flags read and
 * write straight through to it. It also pairs each stored evaluation item state with a report data
 * item. Items is built once in the constructor, so later changes to the entity's state list do not
 * show up in it.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    public class ReportToolSettingsModel
    {
        private readonly ReportToolSettingsEntity _settings;

        public List<ReportToolSettingItem> Items { get; }

        public string Comment { get { return _settings.Comment; } set { _settings.Comment = value; } }

        public bool IncludeEvaluationProperties { get { return _settings.IncludeEvaluationProperties; } set { _settings.IncludeEvaluationProperties = value; } }

        public bool IncludeRunProperties { get { return _settings.IncludeRunProperties; } set { _settings.IncludeRunProperties = value; } }

        public ReportToolSettingsModel(ReportToolSettingsEntity settings, ReportEvaluation reportData)
        {
            _settings = settings;
            // The pairing is by position: state idx goes with reportData.EvaluationItems[idx]. The
            // report data must therefore hold at least as many items as there are states, or the
            // indexer fails while the list is built.
            Items = settings.EvaluationItemStates.Select((i, idx) => new ReportToolSettingItem(i, reportData.EvaluationItems[idx])).ToList();
        }
   }
}
