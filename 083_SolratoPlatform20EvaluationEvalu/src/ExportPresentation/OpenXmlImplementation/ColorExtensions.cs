/*
 * Converts a System.Drawing color into an OpenXML SolidFill that holds the RGB as six uppercase
 * hex digits. The transparent variant also adds an Alpha child.
 */
using System.Drawing;
using DocumentFormat.OpenXml.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
internal static class ColorExtensions
{
  public static SolidFill AsSolidFill(this Color color)
  {
    var fill = new SolidFill();
    var rgb = new RgbColorModelHex {Val = $"{color.R:X2}{color.G:X2}{color.B:X2}"};
    
    fill.Append(rgb);
    
    return fill;
  }
  
  public static SolidFill AsTransparentFill(this Color color)
  {
    var fill = new SolidFill();
    var rgb = new RgbColorModelHex {Val = $"{color.R:X2}{color.G:X2}{color.B:X2}"};
    // Scales alpha from 0–255 to 0–100000 with integer division, e.g. A=128 gives 12800000/255 =
    // 50196.
    rgb.Append(new Alpha {Val = color.A * 100000 / 255});
    
    fill.Append(rgb);

    return fill;
  }

}
}
