/*
 * Describes a page typed POSITIONING with two rack choices, their supported racks, an MDL method
 * and a tray position. Verify checks vial volumes for both racks of the tray, writing one line per
 * overfilled vial.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.MdlGeneration;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// display placing of input and output vials
/// </summary>
public class PositioningPage : PageBase
{
	public string? Rack1 { get; set; }
	public string? Rack2 { get; set; }

	public List<string> SupportedRacks1 { get; private set; }
	public List<string> SupportedRacks2 { get; private set; }

	public MdlMethod? MdlMethod { get; set; }
	public int TrayPosition { get; set; }

	public PositioningPage()
	{
		ToolPageType = "POSITIONING";
		SupportedRacks1 = new List<string>();
		SupportedRacks2 = new List<string>();
	}

#pragma warning disable CA1062
	public override bool Verify(out string errorMessage)
	{
		var volumeErrors = new StringBuilder();
		// TrayPosition is reduced by one, so TrayPosition 3 checks RackPosition(2, 0) and then
		// RackPosition(2, 1) into the same builder.
		var rackPosition = new RackPosition(TrayPosition - 1, 0);
		VerifyVolumes(MdlMethod, rackPosition, volumeErrors);
		rackPosition = new RackPosition(TrayPosition - 1, 1);
		VerifyVolumes(MdlMethod, rackPosition, volumeErrors);

		errorMessage = volumeErrors.ToString();
		// Any appended line fails the page; no lines means it passes.
		return string.IsNullOrWhiteSpace(errorMessage);
	}

	private static void VerifyVolumes(MdlMethod? method, RackPosition rackPosition, StringBuilder volumeErrors)
	{
		// A page whose method was refused (IFC check) has no volumes to check.
		if (method == null)
		{
			return;
		}

		// Keeps rows whose position lies on this rack, then flattens every row's positions to
		// their hotel vial locations.
		var allPositionsWithPositions = method.AllPositionRows().Where(p => p.Position != null && p.Position.RackIndex == rackPosition.Rack).ToList();
		var vialLocations = allPositionsWithPositions.SelectMany(pp => pp.Positions.Select(p => p.InjectPosition.HotelPosition.Position)).ToList();
		// With no vials on this rack, no rack is built and nothing is reported.
		if (vialLocations.Count <= 0)
		{
			return;
		}

		var rack = method.CreateRackWithPositions(rackPosition);
		foreach (var vialLocation in vialLocations)
		{
			var vial = rack.GetVial(vialLocation);
			// A volume equal to the maximum still fits; only a larger one is reported.
			if (vial.Volume <= vial.MaxVolume)
			{
				continue;
			}

			volumeErrors.AppendLine(string.Format("The required volume {0}µl does not fit in well/vial {1}{2}", vial.Volume, rackPosition, vialLocation));
		}
	}
#pragma warning restore CA1062
}
}
