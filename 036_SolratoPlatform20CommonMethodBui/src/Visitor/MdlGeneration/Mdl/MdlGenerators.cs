/*
 * Holds one MDL generator for each supported command type and routes a command to the generator
 * that matches its runtime type. RunOperation checks the command against each type in turn, then
 * hands the matching generator, the cast command and the caller's data to the operation and
 * returns its result. The generators are set once in the constructor and cannot be replaced
 * afterwards.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Mdl
{
	public class MdlGenerators
	{
		/// <summary>
		/// Stores each argument as given without null checks, so a null generator is passed to the
		/// operation unchanged when its command type comes up.
		/// </summary>
		public MdlGenerators(ICommandMdlGenerator<AnalyteCommand> analyte, ICommandMdlGenerator<GeneralCommand> general, ICommandMdlGenerator<AbaCommand> aba, ICommandMdlGenerator<CarryOverCommand> carryOver,
			ICommandMdlGenerator<CaptureCommand> capture, ICommandMdlGenerator<DualCommand> dual, ICommandMdlGenerator<DualPartACommand> dualPart, ICommandMdlGenerator<EnhancementCommand> enhancement, ICommandMdlGenerator<RegenerationCommand> regeneration,
			ICommandMdlGenerator<SingleCycleKineticsCommand> singleCycleKinetics, ICommandMdlGenerator<SolventCorrectionClassicCommand> solventCorrection, ICommandMdlGenerator<WaitCommand> wait, ICommandMdlGenerator<WashCommand> wash,
			ICommandMdlGenerator<InjectImmobilizationCommand> immobilizationInject, ICommandMdlGenerator<WashImmobilizationCommand> immobilizationWash)
		{
			Analyte = analyte;
			General = general;
			Aba = aba;
			CarryOver = carryOver;
			Capture = capture;
			Dual = dual;
			DualPart = dualPart;
			Enhancement = enhancement;
			Regeneration = regeneration;
			SingleCycleKinetics = singleCycleKinetics;
			SolventCorrection = solventCorrection;
			Wait = wait;
			Wash = wash;
			ImmobilizationInject = immobilizationInject;
			ImmobilizationWash = immobilizationWash;
		}

		/// <summary>
		/// Get-only properties keep the routing fixed after construction.
		/// </summary>
		public ICommandMdlGenerator<AnalyteCommand> Analyte { get; }
		public ICommandMdlGenerator<GeneralCommand> General { get; }
		public ICommandMdlGenerator<AbaCommand> Aba { get; }
		public ICommandMdlGenerator<CarryOverCommand> CarryOver { get; }
		public ICommandMdlGenerator<CaptureCommand> Capture { get; }
		public ICommandMdlGenerator<DualCommand> Dual { get; }
		public ICommandMdlGenerator<DualPartACommand> DualPart { get; }
		public ICommandMdlGenerator<EnhancementCommand> Enhancement { get; }
		public ICommandMdlGenerator<RegenerationCommand> Regeneration { get; }
		public ICommandMdlGenerator<SingleCycleKineticsCommand> SingleCycleKinetics { get; }
		public ICommandMdlGenerator<SolventCorrectionClassicCommand> SolventCorrection { get; }
		public ICommandMdlGenerator<WaitCommand> Wait { get; }
		public ICommandMdlGenerator<WashCommand> Wash { get; }
		public ICommandMdlGenerator<InjectImmobilizationCommand> ImmobilizationInject { get; }
		public ICommandMdlGenerator<WashImmobilizationCommand> ImmobilizationWash { get; }

		/// <summary>
		/// Generic in TData and TResult so one switch serves every operation; the operation
		/// receives the generator already typed for the command and needs no casts of its own.
		/// </summary>
		public TResult RunOperation<TData, TResult>(BaseCommand command, TData data, IGeneratorOperation<TData, TResult> operation)
		{
			// Type patterns are tested from top to bottom and the first match wins, so a type that
			// derives from another must be listed before its base to reach its own case.
			switch (command)
			{
			case GeneralCommand gc:
				return operation.Run(General, gc, data);
			case AnalyteCommand ac:
				return operation.Run(Analyte, ac, data);
			case AbaCommand ac:
				return operation.Run(Aba, ac, data);
			case CaptureCommand cc:
				return operation.Run(Capture, cc, data);
			case CarryOverCommand coc:
				return operation.Run(CarryOver, coc, data);
			case DualCommand dc:
				return operation.Run(Dual, dc, data);
			// DualPartACommand is routed to the DualPart generator.
			case DualPartACommand dpc:
				return operation.Run(DualPart, dpc, data);
			case EnhancementCommand ec:
				return operation.Run(Enhancement, ec, data);
			case RegenerationCommand rc:
				return operation.Run(Regeneration, rc, data);
			case SingleCycleKineticsCommand sckc:
				return operation.Run(SingleCycleKinetics, sckc, data);
			case SolventCorrectionClassicCommand scc:
				return operation.Run(SolventCorrection, scc, data);
			case WaitCommand wc:
				return operation.Run(Wait, wc, data);
			case WashCommand wc:
				return operation.Run(Wash, wc, data);
			case InjectImmobilizationCommand iic:
				return operation.Run(ImmobilizationInject, iic, data);
			case WashImmobilizationCommand wic:
				return operation.Run(ImmobilizationWash, wic, data);
			// A null command matches no type pattern and also lands here.
			default:
				// The exception names the command parameter so callers can tell which argument was
				// rejected.
				throw new System.ArgumentException("command type not recognized", nameof(command));
			}
		}
	}
}
