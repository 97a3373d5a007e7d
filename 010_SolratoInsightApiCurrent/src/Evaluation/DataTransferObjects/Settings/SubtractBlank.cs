/*
 * Blank subtraction choice: which blank and which search scope, each as EnumData with a display
 * text, plus the injection as text.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class SubtractBlank
  {
    public EnumData Blank { get; set; }

    public string BlankDisplayString { get; set; }

    public EnumData BlankSearchScope { get; set; }

    public string BlankSearchScopeDisplayString { get; set; }

    public string Injection { get; set; }
  }
}
