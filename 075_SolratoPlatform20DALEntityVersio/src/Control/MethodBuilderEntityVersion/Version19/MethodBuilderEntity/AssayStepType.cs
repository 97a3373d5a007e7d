/*
 * Names ten assay step kinds; with no explicit values, Conditioning is 0 and SetTemperature is 9.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity
{
	public enum AssayStepType
	{
		Conditioning,
		Startup,
		Analysis,
		SolventCorrection,
		General,
		RmaxControl,
		Immobilization,
		Calibration,
		ChannelNormalization,
		SetTemperature
	}
}
