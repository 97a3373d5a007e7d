/*
 * Names one plate and its plate type; PositioningSettings keeps a list of these.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
{
	public class PlateDefinition
	{
		public string PlateType { get; set; }
		public string PlateName { get; set; }
	}
}
