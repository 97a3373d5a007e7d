/*
 * Holds the extra-volume and unusable-flow settings as raw strings, so any parsing of them is left
 * to the code that reads them.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IInjectConfiguration
    {
        /// <summary>
        /// This is the only member here with a setter, so its value can change after the object is
        /// built.
        /// </summary>
        string PredipInjectExtraVolume { get;set; }
        string InjectExtraVolume { get; }
        string PredipInjectExtraVolume2 { get; }
        string InjectExtraVolume2 { get; }
        string InjectExtraVolume3 { get; }
        string InjectExtraVolume4 { get; }
        string InjectExtraVolume5 { get; }
        string InjectExtraVolumeMix { get; }
        string UnusableFlowParts { get; }
    }
}
