/*
 * Holds one sensorgram group's settings in a template: its id, lower and upper limits, and left
 * and right integration positions.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public class EpitopeBinningTemplateGroupModel
    {
        public string GroupId { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public float LeftIntegrationPos { get; set; }
        public float RightIntegrationPos { get; set; }
    }
}
