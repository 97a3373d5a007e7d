/*
 * Defines the parameters of a poly injection command: an optional pre-dip position, a shared flow
 * rate and dissociation time, and a block of per-injection parameters for every possible injection
 * up to the configured maximum. The constructor builds range validators from configuration ahead
 * of time. Flow-rate validators are keyed by injection count, and dissociation validators by data
 * collection rate and injection count. DefineParameters then wires selector validators that pick
 * one of them from the command being validated. It ends by fixing the declaration order with
 * SetOrder.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Solrato.Platform20.Common.MethodBuilder.Configuration;
  using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
  using Solrato.Platform20.Common.Positioning;
  using Solrato.Platform20.Common.Validation;
  using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
  using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
  using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
  using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
  using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

  public sealed class PolyCommandDefinition : ICommandParameterDefiner
  {
    public PolyCommandDefinition(IPolyCommandConfiguration configuration)
    {
      this.Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));

      // Range(min, max - min + 1) yields min..max inclusive; for example, min 2 and max 5 gives a
      // count of 4 and the values 2, 3, 4, 5. A maximum below the minimum makes the count
      // negative, and Enumerable.Range throws.
      this.AvailableNumberOfInjections = Enumerable
        .Range(configuration.MinimumNumberOfInjections, configuration.MaximumNumberOfInjections - configuration.MinimumNumberOfInjections + 1)
        .ToList();

      this.FlowRateValidation = this.AvailableNumberOfInjections
        .ToDictionary(
          numInjections => numInjections,
          numInjections => MbValidators.InRangeInteger(this.Configuration.GetConfigurationFor(numInjections).FlowRate));

      this.FlowRateTransformValidation = this.AvailableNumberOfInjections
        .ToDictionary(
          numInjections => numInjections,
          numInjections => MbValidators.IntegerRangeParsing(this.Configuration.GetConfigurationFor(numInjections).FlowRate));

      // Keys are (rate in Hz, injection count) tuples, three per injection count. A rate of 1 uses
      // DissocTime1Hz, and 10 and 40 share DissocTime10And40Hz. The tuple order must match the
      // selectors in DefineParameters, which build (DataCollectionRateHz, NumberOfInjectionParts).
      this.DissociationValidation = this.AvailableNumberOfInjections
        .SelectMany(injections => new[] { 1, 10, 40 }.Select(hz => (hz, injections)))
        .ToDictionary(
          a => a,
          a => MbValidators.InRangeInteger(a.Item1 == 1
            ? this.Configuration.GetConfigurationFor(a.Item2).DissocTime1Hz
            : this.Configuration.GetConfigurationFor(a.Item2).DissocTime10And40Hz));

      // Same keys as DissociationValidation, but these validators check the string form entered
      // through the transform instead of the stored integer.
      this.DissociationTransformValidation = this.AvailableNumberOfInjections
        .SelectMany(injections => new[] { 1, 10, 40 }.Select(hz => (hz, injections)))
        .ToDictionary(
          a => a,
          a => MbValidators.IntegerRangeParsing(a.Item1 == 1
            ? this.Configuration.GetConfigurationFor(a.Item2).DissocTime1Hz
            : this.Configuration.GetConfigurationFor(a.Item2).DissocTime10And40Hz));
    }


    private IPolyCommandConfiguration Configuration { get; }

    private IEnumerable<int> AvailableNumberOfInjections { get; }

    /// <summary>
    /// Integer range validators per injection count, applied to the stored shared flow rate.
    /// </summary>
    private Dictionary<int, IValidator<int>> FlowRateValidation { get; }

    /// <summary>
    /// String-parsing validators per injection count, applied to flow-rate text before conversion.
    /// </summary>
    private Dictionary<int, IValidator<string>> FlowRateTransformValidation { get; }

    private Dictionary<(int, int), IValidator<int>> DissociationValidation { get; }

    private Dictionary<(int, int), IValidator<string>> DissociationTransformValidation { get; }

    public void DefineParameters(ICommandParameterBuilder commandBuilder)
    {
      const int ParametersPerInjection = 5;
      // The pre-dip position is declared on child command 0 and only applies when the full command
      // has UsePredipPosition set.
      var predipPos = commandBuilder
        .ForChildCommand(0)
        .ForInject(new InjectRowIdentifier(PositionRowType.Predip))
        .PositionWhen(
          ParameterIds.PredipPositionNumber(0),
          data => data.FullCommand.UsePredipPosition);

      var injects = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Poly));

      // The injection count token is later the first input of each per-injection cross-validation.
      var numInjections = injects
        .PerCycle(
          ParameterIds.NumberOfInjections,
          VariableSources.NumberOfInjections);

      // Chooses the flow-rate validator by the command's NumberOfInjectionParts and applies it to
      // the value read from SharedFlowRate.
      var flowRateTransformValidator = Validators.SelectorValidatorWithTransform<InjectParameterData, int, int>(
        data => data.CommandAs<PolyCommand>().NumberOfInjectionParts,
        VariableSources.SharedFlowRate.Get,
        this.FlowRateValidation);

      // The transform-side counterpart reads the part count through the wrapped data and validates
      // the raw string value.
      var flowRateTransformWithValidationValidator = Validators.SelectorValidatorWithTransform<TransformParameters<InjectParameterData, string>, int, string>(
        data => data.Data.CommandAs<PolyCommand>().NumberOfInjectionParts,
        data => data.Value,
        this.FlowRateTransformValidation);

      // Edits go through a converter chain, inject transform parameter to string and then string
      // to integer in the current culture. The string is checked by the count-selected parsing
      // validator.
      var flowRate = injects.PerCycle(
        ParameterIds.FlowRate,
        VariableSources.SharedFlowRate,
        flowRateTransformValidator,
        ParameterTransform.WithValidation(
          TwoWayConverter.Chain(
            InjectTransformParameterConverter<string>.Instance,
            StringIntegerConverter.CurrentCulture),
          flowRateTransformWithValidationValidator));

      // The selector key is (data collection rate, part count); for example, a 10 Hz method with 3
      // parts picks the validator built from DissocTime10And40Hz for 3 injections.
      var dissociationTransformValidator = Validators.SelectorValidatorWithTransform<InjectParameterData, (int, int), int>(
        data => (data.Method.DataCollectionRateHz, data.CommandAs<PolyCommand>().NumberOfInjectionParts),
        VariableSources.SharedDissociationTime.Get,
        this.DissociationValidation);

      var dissociationTransformWithValidationValidator = Validators.SelectorValidatorWithTransform<TransformParameters<InjectParameterData, string>, (int, int), string>(
        data => (data.Data.Method.DataCollectionRateHz, data.Data.CommandAs<PolyCommand>().NumberOfInjectionParts),
        data => data.Value,
        this.DissociationTransformValidation);

      var dissociation = injects.PerCycle(
        ParameterIds.DissociationTime,
        VariableSources.SharedDissociationTime,
        dissociationTransformValidator,
        ParameterTransform.WithValidation(
          TwoWayConverter.Chain(
            InjectTransformParameterConverter<string>.Instance,
            StringIntegerConverter.CurrentCulture),
          dissociationTransformWithValidationValidator));

      var paramList = new List<IParameterToken>();

      // The loop runs to the maximum rather than the current count, so every possible injection
      // slot gets parameters. Slots beyond the command's part count are switched off by the
      // position condition below.
      for (var index = 0; index < this.Configuration.MaximumNumberOfInjections; index++)
      {
        // The for-loop variable is shared across iterations, so the lambda needs this
        // per-iteration copy; without it every condition would compare against the final index.
        var caughtIndex = index;
        var inject = commandBuilder.ForChildCommand(index).ForInject(PositionRowType.Poly);

        inject.PerCycle(ParameterIds.IsSolutionVariableNumber(index), VariableSources.IsSolutionVariable);
        inject.PerCycle(ParameterIds.IsContactTimeVariableNumber(index), VariableSources.IsContactTimeVariable);
        inject.PerCycle(ParameterIds.IsConcentrationVariableNumber(index), VariableSources.IsConcentrationVariable);
        inject.PerCycle(ParameterIds.IsMolecularWeightNumber(index), VariableSources.IsMolecularWeightVariable);

        var solution = inject.PerChannel(
          ParameterIds.SolutionNumber(index),
          VariableSources.PolySolutionWithControl(index),
          MbValidators.SolutionAndControlValidation,
          ParameterTransform.Identity<SolutionAndControl>());

        var position = inject.PositionWhen(
                ParameterIds.PositionNumber(index),
                data => data.ParentCommandAs<PolyCommand>().NumberOfInjectionParts > caughtIndex);

        var contactTime = inject.PerCycle(
          ParameterIds.ContactTimeNumber(index),
          VariableSources.PolyContactTime(index));

        var concentration = inject.PerChannel(
          ParameterIds.ConcentrationLetter(index),
          VariableSources.PolyConcentration(index),
          CommonInjectParameters.DefaultConcentrationParameterRange);

        var molecularWeight = inject.PerChannel(
          ParameterIds.MolecularWeightNumber(index),
          VariableSources.PolyMolecularWeight(index),
          CommonInjectParameters.DefaultMolecularWeightParameterRange);

        // Each injection contributes exactly five tokens in this order, matching
        // ParametersPerInjection used when the pre-dip position is inserted.
        paramList.Add(position);
        paramList.Add(solution);
        paramList.Add(molecularWeight);
        paramList.Add(concentration);
        paramList.Add(contactTime);

        // Slot index only exists when the injection count exceeds it, so counts start at
        // max(minimum, index + 1). With minimum 2 and maximum 4, index 0 covers counts 2 to 4 and
        // index 2 covers 3 and 4. Each such configuration needs a VolumeRangesPerPart entry at
        // this index.
        var fullTimeValidator = new Dictionary<int, IValidator<int, int>>();
        for (var id = Math.Max(this.Configuration.MinimumNumberOfInjections, index + 1);
          id <= this.Configuration.MaximumNumberOfInjections;
          ++id)
        {
          var config = this.Configuration.GetConfigurationFor(id);
          fullTimeValidator.Add(
            id,
            FlowRateAndContactTimeValidator.FromRange(
              config.VolumeRangesPerPart[index],
              FlowRateAndContactTimeValidator.PolyFlowRateErrorMessage(index)));
        }

        // Ties the injection count, shared flow rate and this slot's contact time together, with
        // the validator chosen from the dictionary keyed by injection count.
        commandBuilder.CrossValidate<int, int, int>(
          numInjections,
          flowRate,
          contactTime,
          Validators.Selector(fullTimeValidator));
      }

      // In order for parameters to be injected correctly, they must have the corresponding parameter declared
      // when building the CliCommand, before they are used. Special consideration had to be made to have predip
      // position declared before the poly command's parameters, but as this parameter is dependent on
      // all the other parameters, it is added back after the other parameters were built
      paramList.Insert(ParametersPerInjection, predipPos);

      // After the insertion at position 5, the pre-dip position follows the first injection's five
      // tokens. Dissociation time and flow rate are placed after every injection block.
      paramList.Add(dissociation);
      paramList.Add(flowRate);

      // These flags and the metadata below are declared on the inject row but are not added to
      // paramList, so they are not part of the order given to SetOrder.
      injects.PerCycle(ParameterIds.IsFlowRateVariable, VariableSources.IsFlowRateVariable);
      injects.PerCycle(ParameterIds.IsDissociationTimeVariable, VariableSources.IsDissociationTimeVariable);
      injects.PerCycle(ParameterIds.UsePredipPosition, VariableSources.UsePredipPosition);

      injects.PerCycle(ParameterIds.Comment, VariableSources.Comment);

      injects.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
      injects.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

      // The final order is the first injection block, the pre-dip position, the remaining blocks,
      // then dissociation time and flow rate.
      commandBuilder.SetOrder(paramList.ToArray());
    }
  }
}
