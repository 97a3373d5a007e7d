/*
 * Null-object concentration unit provider: for any run and injection type it returns None, and
 * callers share the single Instance.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System;

  public class EmptyConcentrationUnitProvider : IConcentrationUnitProvider
  {
    public static readonly IConcentrationUnitProvider Instance = new EmptyConcentrationUnitProvider();

    private EmptyConcentrationUnitProvider()
    {
    }

    public ConcentrationUnitDataModelType GetConcentrationUnit(Guid runId, InjectionDataModelType injectionType)
    {
      return ConcentrationUnitDataModelType.None;
    }
  }
}
