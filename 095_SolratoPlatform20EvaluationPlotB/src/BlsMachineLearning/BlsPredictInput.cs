namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    /// <summary>
    /// Represents the input for predicting classifications within the BLS system.
    /// </summary>
    public class BlsPredictInput
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlsPredictInput"/> class.
        /// </summary>
        public BlsPredictInput()
        {
        }
    }
}
