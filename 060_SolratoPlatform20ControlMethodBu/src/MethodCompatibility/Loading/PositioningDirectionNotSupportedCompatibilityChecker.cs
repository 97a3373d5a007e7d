using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility.Loading
{
    /// <summary>
    /// Checks if positioning direction is not supported in the instrument used and finds a supported replacement according to <see cref="Mapping"/>
    /// </summary>
    public sealed class PositioningDirectionNotSupportedCompatibilityChecker : ICompatibilityChecker
    {
        public PositioningDirectionNotSupportedCompatibilityChecker(IReadOnlyDictionary<PositioningDirection, PositioningDirection> mapping)
        {
            // The mapping is copied into a new dictionary, so later changes to the caller's
            // dictionary do not affect this checker.
            Mapping = mapping?.ToDictionary(a => a.Key, a => a.Value)
                      ?? throw new ArgumentNullException(nameof(mapping));
        }

        private IReadOnlyDictionary<PositioningDirection, PositioningDirection> Mapping { get; }

        public IList<string> GetCompatibilityError(Method method)
        {
            var positioningSettings = method.PositioningSettings;
            // HashSet of unique positioning directions for solutions
            var positioningDirection = positioningSettings.Groups.Select(g => g.PositioningDirection).Distinct().ToHashSet();
            // PositioningDirection that is not supported by the instrument is changed to a supported direction
            foreach (PositioningGroup group in positioningSettings.Groups)
            {
                // This rewrites the method's groups in place; the check therefore has a side
                // effect and leaves only supported directions behind.
                group.PositioningDirection = Mapping.TryGetValue(group.PositioningDirection, out var mapped)
                    ? mapped
                    : group.PositioningDirection;
            }
            // The warning appears only when at least one original direction had a mapping entry,
            // even if it mapped to itself.
            return positioningDirection.Any(Mapping.ContainsKey)
                ? new[] { "Positioning direction for some solutions have changed" }
                : Array.Empty<string>();
        }
    }
}
