using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Collections;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

/// <summary>
/// Builds up the header command's parameter descriptors.
/// </summary>
internal sealed class HeaderBuilder : ICommandParameterBuilder
{
    /// <summary>
    /// Only a root builder fills this list; child builders forward their descriptors up the Parent
    /// chain.
    /// </summary>
    private List<ParameterDescriptor> Descriptors { get; } = new();

    /// <summary>
    /// When parent is null this builder is the root and collects every descriptor added through it
    /// or through its descendants.
    /// </summary>
    public HeaderBuilder(Guid assayStep, Guid groupingCommand, Guid command, IParameterModel model, HeaderBuilder? parent)
    {
        Model = model;
        Parent = parent;
        Command = command;
        AssayStep = assayStep;
        GroupingCommand = groupingCommand;
    }

    public IEnumerable<ParameterDescriptor> AllParameters => Descriptors;

    private Guid AssayStep { get; }

    private Guid GroupingCommand { get; }

    private Guid Command { get; }

    private IParameterModel Model { get; }

    public HeaderBuilder? Parent { get; }

    internal void AddDescriptor(ParameterDescriptor descriptor)
    {
        if (Parent is null)
        {
            // As a root header builder, we save all parameters and don't delegate to our parent
            Descriptors.Add(descriptor);
        }
        else
        {
            // As a non-root header builder, we delegate adding the descriptor to the root builder
            Parent.AddDescriptor(descriptor);
        }
    }

    public IInjectParameterBuilder ForInject(InjectRowIdentifier inject) => new HeaderInjectBuilder(AssayStep, GroupingCommand, Command, Model, this, inject);

    public void CrossValidate<T1, T2>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IValidator<T1, T2> validator)
    {
        // The header builder currently does not support cross validations
    }

    public void CrossValidate<T1, T2, T3>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IParameterToken<T3> parameter3, IValidator<T1, T2, T3> validator)
    {
        // The header builder currently does not support cross validations
    }

    public void CrossValidate<T1, T2, T3, T4>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IParameterToken<T3> parameter3, IParameterToken<T4> parameter4, IValidator<T1, T2, T3, T4> validator)
    {
        // The header builder currently does not support cross validations
    }

    public void SetOrder(params IParameterToken[] tokenOrder)
    {
        // ToDictionary throws if two tokens map to the same column key, so each token may appear
        // only once.
        var order = tokenOrder.Select((element, index) => (element, index)).ToDictionary(e => Transform(e.element.CharacterizingKey), e => e.index);
        // Descriptors whose column key is not among the tokens sort after all listed ones with
        // int.MaxValue. List.Sort is not stable, so their relative order may change. For tokens
        // [A, B], the order becomes A, B, then the rest.
        Descriptors.Sort((e1, e2) => Comparer<int>.Default.Compare(order.TryGetValue(e1.Identifier, out var first) ? first : int.MaxValue, order.TryGetValue(e2.Identifier, out var second) ? second : int.MaxValue));
    }

    /// <summary>
    /// The grouping command replaces the one from the key, so that column keys built from tokens
    /// match the identifiers stored on descriptors.
    /// </summary>
    private VariableTableColumnKey Transform(ParameterKey key) => new(key.AssayStep, GroupingCommand, key.Command, key.Inject, key.Identifier, key.ParameterType);

    /// <summary>
    /// A child header builder keeps the root's grouping command and points to this builder as its
    /// parent, so its descriptors end up in the root's list.
    /// </summary>
    public ICommandParameterBuilder ForChildCommand(int childIndex) => new HeaderBuilder(AssayStep, GroupingCommand, Model.GetData(new ParameterKey<int>(AssayStep, Command, -1, InjectRowIdentifier.NoInjectRow, -1, string.Empty)).FullCommand.ChildCommands[childIndex].UniqueId, Model, this);
}
