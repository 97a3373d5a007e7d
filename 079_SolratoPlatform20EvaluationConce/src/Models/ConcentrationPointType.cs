/*
 * Lists the roles a point can have; ResultsCalculator gives each point one role based on the
 * collection it is found in.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<ConcentrationPointType>))]
    public enum ConcentrationPointType
    {
        Calibration,
        ChannelNormalization,
        ControlSample,
        Sample
    }
}
