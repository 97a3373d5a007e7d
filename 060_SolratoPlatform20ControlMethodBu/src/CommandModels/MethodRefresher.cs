/*
 * Refreshes method state after command edits. It owns a positioning settings model built over the
 * method with a null positioning handler, a null selection handler and a null color provider,
 * which it uses only to remove empty groups. RefreshCycles refreshes the method's cycle instances
 * and then the parameter model.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Positioning.Positions;
using System;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class MethodRefresher : IMethodRefresher
    {
        private Method Method { get; }
        public IParameterModelUpdater ParameterModel { get; }
        private PositioningSettingsModel Positioning { get; }

        public MethodRefresher(Method method, IParameterModelUpdater parameterModel)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
            ParameterModel = parameterModel ?? throw new ArgumentNullException(nameof(parameterModel));
            Positioning = new PositioningSettingsModel(method, new NullPositioningHandler(),
                NullSelectionHandler<HotelPosition>.Instance,
                NullGroupColorProvider.Instance, false);
        }

        public void RefreshCycles()
        {
            // Cycle instances come first, so the parameter refresh runs against the updated
            // cycles.
            Method.RefreshCycleInstances();
            ParameterModel.Refresh();
        }

        public void RefreshGroups()
        {
            Positioning.RemoveEmptyGroups();
        }
    }
}
