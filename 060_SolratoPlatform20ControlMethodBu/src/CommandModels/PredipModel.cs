/*
 * Couples a boolean "use predip position" parameter with the predip group it implies. Reading
 * gives the parameter's value. Setting stores the value, then passes the provider callback the
 * predip group of the type fixed at construction, or null when the value is false.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    internal sealed class PredipModel : IPredipModel
    {
        private static HashSet<PositionGroupType> PredipGroupTypes { get; } = new HashSet<PositionGroupType>
        {
            PositionGroupType.FlankingSolutionPredip,
            PositionGroupType.GeneralPredip,
            PositionGroupType.MixSolutionPredip,
        };

        private readonly Action<PositioningGroup> _predipGroupProvider;
        private readonly IParameter<bool> _usePredipParameter;
        private readonly IPositioningGroups _positioningGroups;
        private readonly PositionGroupType _predipType;

        public PredipModel(IParameter<bool> usePredipParameter, Action<PositioningGroup> predipGroupProvider, IPositioningGroups positioningGroups, PositionGroupType predipType)
        {
            // Only the three predip group types are accepted; general, mix or any other type fails
            // here.
            if (!PredipGroupTypes.Contains(predipType)) throw new ArgumentOutOfRangeException(nameof(predipType), $" must specify a predip type");

            _usePredipParameter = usePredipParameter ?? throw new ArgumentNullException(nameof(usePredipParameter));
            _predipGroupProvider = predipGroupProvider;
            _positioningGroups = positioningGroups;
            _predipType = predipType;
        }

        public bool UsePredipPosition
        {
            get => _usePredipParameter.Get();
            set
            {
                _usePredipParameter.Set(value);
                // The parameter is set before the callback runs, so the callback sees the updated
                // flag; for example, setting true with MixSolutionPredip hands over the
                // mix-solution predip group.
                _predipGroupProvider(value ? _positioningGroups.GetPositioningGroup(_predipType) : null);
            }
        }
    }
}
