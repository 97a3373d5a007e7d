/*
 * Null-object display name provider: for any run and injection type it returns an empty string,
 * and callers share the single Instance.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System;

  public class EmptyConcentrationUnitDisplayNameProvider : IConcentrationUnitDisplayNameProvider
  {
    public static readonly IConcentrationUnitDisplayNameProvider Instance = new EmptyConcentrationUnitDisplayNameProvider();

    private EmptyConcentrationUnitDisplayNameProvider()
    {
    }

    public string GetConcentrationUnitDisplayName(Guid runId, InjectionDataModelType injectionType)
    {
      return string.Empty;
    }
  }
}
