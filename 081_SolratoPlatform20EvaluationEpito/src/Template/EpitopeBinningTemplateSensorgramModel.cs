/*
 * Pairs a sensorgram chart template with its group settings; the constructor creates both, so
 * neither starts null, and Groups, lacking a setter, is filled in place.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;


namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public class EpitopeBinningTemplateSensorgramModel
    {
        public SensorgramChartTemplateModel SensorgramChartModel { get; set; }
        public List<EpitopeBinningTemplateGroupModel> Groups { get; }

        public EpitopeBinningTemplateSensorgramModel()
        {
            SensorgramChartModel = new SensorgramChartTemplateModel();
            Groups = new List<EpitopeBinningTemplateGroupModel>();
        } 
    }
}
