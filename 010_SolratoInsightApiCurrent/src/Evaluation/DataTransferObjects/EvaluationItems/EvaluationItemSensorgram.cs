/*
 * Sensorgram part of an evaluation item; it holds only SensorgramSettings and no curve groups of
 * its own.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItemSensorgram
    {
        public SensorgramSettings Settings { get; set; }
    }
}
