/*
 * Like InjectionAssignment, but holds only the source for variable information.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class InjectionAssignmentVariableOnly
  {
    public string UseVariableInformationFrom { get; set; }
  }
}
