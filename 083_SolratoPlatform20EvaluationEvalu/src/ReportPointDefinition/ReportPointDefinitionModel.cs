/*
 * Holds one report point definition: its name, timing, window, baseline flag, injection kind and
 * its position relative to another definition named by RelativeReportPointName. Only IsUsed and
 * the relative name can change after construction.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition
{
  using DataModels;

  public class ReportPointDefinitionModel
  {
    public string Name { get; }
    public float RelativeTime { get; }
    public int Window { get; }
    public bool Baseline { get; }
    public InjectionDataModelType InjectionType { get; }
    public NamedSubInjectionType NamedSubInjection { get; }
    public RelativePosition RelativePosition { get; }
    /// <summary>
    /// Changed after construction only through SetRelativeReportPointName, which
    /// ReportPointDefinitionsModel calls to redirect references when a definition is renamed or
    /// removed.
    /// </summary>
    public string RelativeReportPointName { get; private set; }
    public bool IsPredefined { get; }
    public bool IsUsed { get; set; }

    /// <summary>
    /// Leaves isPredefined and isUsed both false.
    /// </summary>
    public ReportPointDefinitionModel(string name, float relativeTime, int window, bool baseline,
      InjectionDataModelType injectionType, NamedSubInjectionType namedSubInjection,
      RelativePosition relativePosition, string relativeReportPointName) :
        this(name, relativeTime, window, baseline, injectionType, namedSubInjection, relativePosition, relativeReportPointName, false, false)
    {
    }

    public ReportPointDefinitionModel(string name, float relativeTime, int window, bool baseline,
      InjectionDataModelType injectionType, NamedSubInjectionType namedSubInjection,
      RelativePosition relativePosition, string relativeReportPointName, bool isPredefined, bool isUsed)
    {
      Name = name;
      RelativeTime = relativeTime;
      Window = window;
      Baseline = baseline;
      InjectionType = injectionType;
      NamedSubInjection = namedSubInjection;
      RelativePosition = relativePosition;
      RelativeReportPointName = relativeReportPointName;
      IsPredefined = isPredefined;
      IsUsed = isUsed;
    }

    internal void SetRelativeReportPointName(string name)
    {
      RelativeReportPointName = name;
    }
  }
}
