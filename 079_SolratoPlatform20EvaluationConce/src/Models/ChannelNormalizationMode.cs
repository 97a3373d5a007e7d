/*
 * Lists the two channel normalization modes, before and after, for which results can be stored per
 * point.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<ChannelNormalizationMode>))]
    public enum ChannelNormalizationMode
    {
        Before,
        After
    }
}
