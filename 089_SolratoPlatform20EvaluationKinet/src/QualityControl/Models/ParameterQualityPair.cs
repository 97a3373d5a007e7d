/*
 * Value-equality key made of a ka quality and a kd quality, used to look up InstrumentLimitsMap
 * entries. Order matters: (OK, OutsideLimits) and (OutsideLimits, OK) are different keys.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    internal class ParameterQualityPair
    {
        private readonly ParameterQuality _kaQuality;
        private readonly ParameterQuality _kdQuality;

        public ParameterQualityPair(ParameterQuality kaQuality, ParameterQuality kdQuality)
        {
            _kaQuality = kaQuality;
            _kdQuality = kdQuality;
        }

        public override bool Equals(object obj)
        {
            return obj is ParameterQualityPair pair &&
                   _kaQuality == pair._kaQuality &&
                   _kdQuality == pair._kdQuality;
        }

        public override int GetHashCode()
        {
            // Combines both fields so that pairs equal under Equals hash alike, as dictionary
            // lookup requires.
            var hashCode = -891826383;
            hashCode = hashCode * -1521134295 + _kaQuality.GetHashCode();
            hashCode = hashCode * -1521134295 + _kdQuality.GetHashCode();
            return hashCode;
        }
    }
}
