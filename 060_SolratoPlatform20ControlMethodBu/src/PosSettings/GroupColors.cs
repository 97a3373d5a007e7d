using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
    /// <summary>
    /// Constructor of GroupColors (the rest of the struct is in PositioningGroupModel.cs).
    /// </summary>
    public readonly partial struct GroupColors
    {
        public GroupColors(WellColor color, IEnumerable<MethodRunInjectionControlType> controlTypes)
        {
            DefaultColor = color;
            AllControlTypes = controlTypes.ToList();
        }
    }
}
