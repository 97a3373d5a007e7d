/*
 * Holds one time correction: an id, a from-time and a decimal correction amount, all set once
 * through the constructor with private setters.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class TimeCorrectionDataModel
    {
        public TimeCorrectionDataModel(int timeCorrectionId, double fromTime, decimal correction)
        {
            Correction = correction;
            FromTime = fromTime;
            TimeCorrectionId = timeCorrectionId;
        }

        public int TimeCorrectionId { get; private set; }

        public double FromTime { get; private set; }

        public decimal Correction { get; private set; }
    }
}
