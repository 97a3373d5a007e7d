namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// The type of sensorgram used in the curve, like "corrected", "reference" etc. 
    /// The basic data is in Response (ACT), ACTTransposed in ACT-format. 
    /// There is another two dimensional curve for sensorgram from refChannel, RefSubtracted (RefSub) and Corrected (Corr).
    /// For BELVITRA T100/T200 some of the sensorgram (RefSub and Corr) must be created as new points using the base point info. 
    /// Temperature and TimeSinceInjectStart use the base point info directly.
    /// </summary>
    public enum SensorgramType
    {
        /// <summary>
        /// The values follow declaration order starting at 0; the trailing notes give the meaning
        /// of each short name.
        /// </summary>
        None = 0,
        Act, // Response
        Ref, // RefChannel
        RefSub, // RefSubtracted
        Corr, // Corrected
    }
}
