/*
 * Command kinds with implicit values from zero in order, so ImmobilizationInject is 0 and the
 * default value, while Default is 5, Poly 19 and InjectAndElute 20.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
	public enum CommandType
	{
		ImmobilizationInject,
		ImmobilizationLigandInject,
		ImmobilizationWash,
		ImmobilizationLigandAimForInject,
		ImmobilizationLigandTestInjection,
		Default,
		Capture,
		CarryOverControl,
		Enhancement,
		General,
		Analyte,
		SingleCycleKinetics,
		SolventCorrectionClassic,
		Regeneration,
		Wait,
		Wash,
		Aba,
		Dual,
		EjectTray,
		Poly,
		InjectAndElute
	}
}
