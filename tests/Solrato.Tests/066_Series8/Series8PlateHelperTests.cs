/*
 * FixPlateNames renames plates by their order in the array, Plate 1 onwards. It replaces custom,
 * missing and already numbered names alike and leaves plate types untouched.
 */
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Instruments.Series8;
using Xunit;

namespace Solrato.Tests.Series8
{
    public class Series8PlateHelperTests
    {
        [Fact]
        public void FixPlateNames_RenumbersAllPlatesFromOneInGivenOrder()
        {
            var plates = new[]
            {
                new PlateDefinition { PlateName = "Custom", PlateType = "A" },
                new PlateDefinition { PlateName = null, PlateType = "B" },
                new PlateDefinition { PlateName = "Plate 1", PlateType = "C" }
            };

            // The call changes the PlateDefinition objects in place, and the assertions read them
            // afterwards.
            new Series8PlateHelper().FixPlateNames(plates);

            Assert.Equal(new[] { "Plate 1", "Plate 2", "Plate 3" }, plates.Select(p => p.PlateName));
            Assert.Equal(new[] { "A", "B", "C" }, plates.Select(p => p.PlateType));
        }
    }
}
