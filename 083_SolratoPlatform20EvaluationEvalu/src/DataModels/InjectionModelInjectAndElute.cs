/*
 * Presents an inject-and-elute injection as named properties. Each property reads from one
 * sub-injection picked by its type, using the first match found. The analyte details come from the
 * InjectAndElute step, the wash solution from IaEWash, and the eluent and incubation time from
 * IaEIncubation. The deposition solution and volume come from the IaETransfer step, while the
 * target plate and position come from IaEDeposition. Only the InjectAndElute sub-injections take
 * part in analysis.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  internal class InjectionModelInjectAndElute : InjectionModel, IInjectionModelInjectAndElute
  {
    /// <summary>
    /// Each of these five fields wraps the first sub-injection of one type. FirstOrDefault passes
    /// null to the wrapper when that type is absent.
    /// </summary>
    private readonly ISubInjectionData _transferInjection;
    private readonly ISubInjectionData _injectAndEluteInjection;
    private readonly ISubInjectionData _washInjection;
    private readonly ISubInjectionData _incubationInjection;
    private readonly ISubInjectionData _depositionInjection;

    /// <summary>
    /// Read from the type-and-index model passed to the base constructor, not from the
    /// sub-injections.
    /// </summary>
    public override InjectionDataModelType InjectionType => InjectionTypeAndIndexModel!.InjectionType;

    public string AnalyteSolution => _injectAndEluteInjection.Solution;

    public ControlDataModelType AnalyteControlType => _injectAndEluteInjection.ControlType;
    
    public string AnalytePlateIdentity => _injectAndEluteInjection.PlateIdentity;
    
    public string AnalytePosition => _injectAndEluteInjection.Position;

    public short? ContactTime => _injectAndEluteInjection.ContactTime;

    public string WashSolution => _washInjection.Solution;

    public string EluentSolution => _incubationInjection.Solution;

    public short? IncubationTime => _incubationInjection.ContactTime;

    /// <summary>
    /// Unlike the target properties, the deposition solution and volume are read from the transfer
    /// sub-injection.
    /// </summary>
    public string DepositionSolution => _transferInjection.Solution;
    public int? DepositionVolume => _transferInjection.DepositionVolume;

    public string TargetPlateIdentity => _depositionInjection.PlateIdentity;

    public string TargetPosition => _depositionInjection.Position;

    public int Repetitions { get; }

    /// <summary>
    /// Fixed to true for this model, whatever value Repetitions holds.
    /// </summary>
    public bool HasRepetitions => true;

    /// <summary>
    /// Filters the full sub-injection list down to the InjectAndElute steps, so wash, incubation,
    /// transfer and deposition data are left out of analysis.
    /// </summary>
    protected override IReadOnlyCollection<InjectDataDataModel> SubInjectionsForAnalysis => AllSubInjections.Where(s => s.InjectType == InjectionDataModelType.InjectAndElute).ToArray();

    public InjectionModelInjectAndElute(IReadOnlyCollection<InjectDataDataModel> subInjections, ICollection<IUserDefinedVariable> userDefinedVariables, InjectionTypeAndIndexModel injectionTypeAndIndexModel, int repetitions) : base(subInjections, userDefinedVariables, injectionTypeAndIndexModel)
    {
      // The lookups keep the first match of each type. When repetitions produce several wash or
      // incubation steps, only the earliest one feeds these properties.
      _transferInjection = new SubInjectionData(subInjections.FirstOrDefault(x => x.InjectType == InjectionDataModelType.IaETransfer));
      _injectAndEluteInjection = new SubInjectionData(subInjections.FirstOrDefault(x => x.InjectType == InjectionDataModelType.InjectAndElute));
      _washInjection = new SubInjectionData(subInjections.FirstOrDefault(x => x.InjectType == InjectionDataModelType.IaEWash));
      _incubationInjection = new SubInjectionData(subInjections.FirstOrDefault(x => x.InjectType == InjectionDataModelType.IaEIncubation));
      _depositionInjection = new SubInjectionData(subInjections.FirstOrDefault(x => x.InjectType == InjectionDataModelType.IaEDeposition));
      Repetitions = repetitions;
    }
  }
}
