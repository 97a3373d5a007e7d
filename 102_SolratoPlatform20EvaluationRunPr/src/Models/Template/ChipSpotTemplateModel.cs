/*
 * Holds one template chip spot: flow cell, channel and curve type, plus a group identifier string
 * that ChipSpotTemplateMapper fills from the run id or leaves null.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template
{
    public class ChipSpotTemplateModel
    {
        public string GroupId { get; set; }
        public FlowCellType FlowCell { get; set; }
        public int Channel { get; set; }
        public SensorgramType CurveType { get; set; }
    }
}
