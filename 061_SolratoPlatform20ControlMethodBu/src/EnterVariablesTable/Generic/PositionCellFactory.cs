using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

using PositioningSettings = Solrato.Platform20.Common.Positioning.PositioningSettings;

/// <summary>
/// Public for test
/// </summary>
public sealed class PositionCellFactory : ICellFactory
{
    /// <summary>
    /// Not null-checked, unlike the other dependencies; it is passed through unchanged to every
    /// position cell this factory creates.
    /// </summary>
    private readonly IDialogService _dialogService;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="descriptor">Descriptor.</param>
    /// <param name="positioningSettings">PositioningSettings.</param>
    /// <param name="repositioner">Repositioner.</param>
    /// <param name="positionSelectViewModel">HotelViewModel</param>
    /// <param name="hasBottle">True if bottle is used.</param>
    /// <param name="dialogService">DialogService</param>
    public PositionCellFactory(
        ParameterDescriptor descriptor,
        PositioningSettings positioningSettings,
        IRepositioner repositioner,
        HotelViewModel positionSelectViewModel,
        bool hasBottle,
        IDialogService dialogService)
    {
        _dialogService = dialogService;
        Descriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
        // Not null-checked here, but the PositionCellViewModel constructor throws on a null hotel,
        // so a null would only surface when a channel-1 cell is created.
        Hotel = positionSelectViewModel;
        HasBottle = hasBottle;
        PositioningSettings = positioningSettings ?? throw new ArgumentNullException(nameof(positioningSettings));
        Repositioner = repositioner ?? throw new ArgumentNullException(nameof(repositioner));
    }

    /// <summary>
    /// Gets the additional parameter descriptor.
    /// </summary>
    public ParameterDescriptor Descriptor { get; }

    /// <summary>
    /// Gets HotelViewModel.
    /// </summary>
    public HotelViewModel Hotel { get; }

    /// <summary>
    /// Gets HasBottle.
    /// </summary>
    public bool HasBottle { get; }

    /// <summary>
    /// Gets the PositioningSettings.
    /// </summary>
    public PositioningSettings PositioningSettings { get; }

    /// <summary>
    /// Gets the Repositioner.
    /// </summary>
    public IRepositioner Repositioner { get; }

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="parameters">Cell factory parameters.</param>
    /// <returns>The new cell view model.</returns>
    public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
    {
        // The key is built before branching so both cell kinds register under the same key and
        // read the same parameter.
        var key = parameters.CreateKey<InjectPosition>(Descriptor);
        // InjectPosition.NoViablePosition is the default when no value exists yet, which the cells
        // then show as "No viable position".
        IParameter<InjectPosition> parameter = parameters.GetParameter(key, InjectPosition.NoViablePosition);

        IEnterVariablesCellViewModel cell;
        // Only channel 1 gets an editable position cell; every other channel shows the same
        // position read-only.
        if (parameters.ChannelNumber != 1) // Not chosebale in column.
        {
            cell = new ReadonlyStringCellViewModel(
                () =>
                {
                    // The lambda is evaluated on every Value read, so the text follows later
                    // changes to the parameter without recreating the cell.
                    if (parameters.IsCreateNewCycle)
                    {
                        return PositionCellViewModel.NotYetPositionedText;
                    }

                    return PositionCellViewModel.GetPositionAsString(parameter.Get(), Hotel);
                },
                parameters.GxpState);
        }
        else
        {
            // allowChoice is the negation of IsCreateNewCycle, so on the create-new-cycle row the
            // cell shows "Not yet positioned" instead of the stored position.
            cell = new PositionCellViewModel(
                parameter,
                Hotel,
                Repositioner,
                parameters.GxpState,
                PositioningSettings,
                !parameters.IsCreateNewCycle,
                HasBottle,
                _dialogService);
        }

        // The cell must be registered under the key so it can be found again for this parameter.
        return parameters.Register(key, cell);
    }
}
