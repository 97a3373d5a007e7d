/*
 * Contract that gives a Y offset for either curve values or an auto-scale source.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public interface ICurveAlignment
    {
        double YOffset(CurveValuesModel data);

        double YOffset(IAutoScaleSource curve);
    }
}
