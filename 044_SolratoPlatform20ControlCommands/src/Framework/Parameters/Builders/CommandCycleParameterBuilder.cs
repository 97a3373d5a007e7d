/*
 * Registers the parameters of one command within one cycle of an assay step. The constructor keeps
 * the channel count, identifiers, parameter model, registrator and cross-validation context.
 * Builders made from it through ForInject or ForChildCommand get the same model, registrator and
 * context, so cross validators for a whole command tree go into one shared context. Each
 * CrossValidate overload adds one validator per zipped group of element parameters and one more
 * for the command-level parameters.
 */
using System;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

/// <summary>
/// Builds up a command's parameters.
/// </summary>
public sealed class CommandCycleParameterBuilder : ICommandParameterBuilder
{
    /// <summary>
    /// Null is rejected for the model, registrator and context; the integer and Guid arguments are
    /// stored unchecked.
    /// </summary>
    public CommandCycleParameterBuilder(int numberOfChannel, Guid assayStep, Guid command, int cycle, IParameterModel model, IParameterRegistrator registrator, CrossValidationContext validationContext)
    {
        NumberOfChannel = numberOfChannel;
        AssayStep = assayStep;
        Command = command;
        Cycle = cycle;
        Model = model ?? throw new ArgumentNullException(nameof(model));
        Registrator = registrator ?? throw new ArgumentNullException(nameof(registrator));
        ValidationContext = validationContext ?? throw new ArgumentNullException(nameof(validationContext));
    }

    private int NumberOfChannel { get; }

    private Guid AssayStep { get; }

    private Guid Command { get; }

    private int Cycle { get; }

    private IParameterModel Model { get; }

    private IParameterRegistrator Registrator { get; }

    private CrossValidationContext ValidationContext { get; }

    public void CrossValidate<T1, T2>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IValidator<T1, T2> validator)
    {
        // Composer.Zip pairs the two tokens' parameter lists position by position; each pair gets
        // its own CrossValidator built from the shared validator, added to the context under both
        // of the pair's keys.
        foreach (var (crossValidator, parameterKeys) in Composer.Zip(parameter1.Parameters, parameter2.Parameters, (p1, p2) => (new CrossValidator<T1, T2>(p1, p2, validator), new[] { p1.Key, p2.Key })))
        {
            ValidationContext.AddValidator(parameterKeys, crossValidator);
        }

        // The command-level parameters of the two tokens get one more validator with the same
        // logic, added after the per-element ones.
        ValidationContext.AddValidator(new[] { parameter1.CommandLevelParameter.Key, parameter2.CommandLevelParameter.Key }, new CrossValidator<T1, T2>(parameter1.CommandLevelParameter, parameter2.CommandLevelParameter, validator));
    }

    public void CrossValidate<T1, T2, T3>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IParameterToken<T3> parameter3, IValidator<T1, T2, T3> validator)
    {
        // Same scheme as the two-parameter overload, with triples of parameters and three keys per
        // validator.
        foreach (var (crossValidator, parameterKeys) in Composer.Zip(parameter1.Parameters, parameter2.Parameters, parameter3.Parameters, (p1, p2, p3) => (new CrossValidator<T1, T2, T3>(p1, p2, p3, validator), new[] { p1.Key, p2.Key, p3.Key })))
        {
            ValidationContext.AddValidator(parameterKeys, crossValidator);
        }

        ValidationContext.AddValidator(new[] { parameter1.CommandLevelParameter.Key, parameter2.CommandLevelParameter.Key, parameter3.CommandLevelParameter.Key }, new CrossValidator<T1, T2, T3>(parameter1.CommandLevelParameter, parameter2.CommandLevelParameter, parameter3.CommandLevelParameter, validator));
    }

    public void CrossValidate<T1, T2, T3, T4>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IParameterToken<T3> parameter3, IParameterToken<T4> parameter4, IValidator<T1, T2, T3, T4> validator)
    {
        foreach (var (crossValidator, parameterKeys) in Composer.Zip(parameter1.Parameters, parameter2.Parameters, parameter3.Parameters, parameter4.Parameters, (p1, p2, p3, p4) => (new CrossValidator<T1, T2, T3, T4>(p1, p2, p3, p4, validator), new[] { p1.Key, p2.Key, p3.Key, p4.Key })))
        {
            ValidationContext.AddValidator(parameterKeys, crossValidator);
        }

        ValidationContext.AddValidator(new[] { parameter1.CommandLevelParameter.Key, parameter2.CommandLevelParameter.Key, parameter3.CommandLevelParameter.Key, parameter4.CommandLevelParameter.Key }, new CrossValidator<T1, T2, T3, T4>(parameter1.CommandLevelParameter, parameter2.CommandLevelParameter, parameter3.CommandLevelParameter, parameter4.CommandLevelParameter, validator));
    }

    /// <summary>
    /// The inject builder gets this builder's channel count, identifiers and cycle plus the given
    /// inject row, so what it registers belongs to this command and cycle.
    /// </summary>
    public IInjectParameterBuilder ForInject(InjectRowIdentifier inject) => new InjectParameterBuilder(NumberOfChannel, AssayStep, Command, Cycle, inject, ValidationContext, Model, Registrator);

    public void SetOrder(params IParameterToken[] tokenOrder)
    {
        // Intentionally left empty
    }

    /// <summary>
    /// Reads this command's data from the model with a key holding -1 in both integer slots, no
    /// inject row and an empty string. It then builds a new builder for the UniqueId of the child
    /// at childIndex, keeping the same cycle, model, registrator and context.
    /// </summary>
    public ICommandParameterBuilder ForChildCommand(int childIndex) => new CommandCycleParameterBuilder(NumberOfChannel, AssayStep, Model.GetData(new ParameterKey<int>(AssayStep, Command, -1, InjectRowIdentifier.NoInjectRow, -1, string.Empty)).FullCommand.ChildCommands[childIndex].UniqueId, Cycle, Model, Registrator, ValidationContext);
}
