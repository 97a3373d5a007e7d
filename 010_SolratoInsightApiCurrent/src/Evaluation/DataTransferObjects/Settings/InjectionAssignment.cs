/*
 * Names, as two strings, where variable information and response values are taken from.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class InjectionAssignment
  {
    public string UseVariableInformationFrom { get; set; }

    public string UseResponseValuesFrom { get; set; }
  }
}
