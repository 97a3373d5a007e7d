/*
 * Blank definition kinds; every member is marked obsolete, and each message names where it is now
 * defined.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    public enum BlankDefinitionType
    {
        /// <summary>
        /// None still holds the value 0, so a field of this type left at its default is None
        /// despite the obsolete mark.
        /// </summary>
        [System.Obsolete("'None' not supported for blank definition, classic method uses only 'NegativeControl', 'BlankControl' or 'SampleWithZeroConcentration'")]
        None, //'None' not supported for blank definition, classic method uses only 'NegativeControl', 'BlankControl' and 'SampleWithZeroConcentration'

        [System.Obsolete("This enum member changed to Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.SampleControlSettings.NegativeControlType")]
        NegativeControl,

        /// <summary>
        /// BlankControl's message says its successor is named Blank.
        /// </summary>
        [System.Obsolete("This enum member changed to Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.SampleControlSettings.BlankControlType and renamed as Blank")]
        BlankControl,

        /// <summary>
        /// SampleWithZeroConcentration keeps the value 3.
        /// </summary>
        [System.Obsolete("This enum member changed to Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.SampleControlSettings.BlankControlType")]
        SampleWithZeroConcentration
    }
}
