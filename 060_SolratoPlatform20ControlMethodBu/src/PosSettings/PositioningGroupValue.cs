/*
 * Gives read and write access to one positioning group of a command, chosen by the
 * PositionGroupType fixed at construction. GetValue and SetValue map each group type to the same
 * property, so a value written through one is read back through the other. Flanking groups are on
 * AbaCommand; elution, deposition, return and wash groups are on InjectAndEluteCommand; the rest
 * are on the base command.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
	/// <summary>
	/// Represents a value that points to an owner command position group.
	/// </summary>
	public sealed class PositioningGroupValue : IValue<PositioningGroup>, IReadOnlyValue<PositioningGroup>
	{
		public PositioningGroupValue(BaseCommand command, PositionGroupType group)
		{
			Command = command ?? throw new ArgumentNullException(nameof(command));
			Group = group;
			// These casts give null when the command is of another type, so using a group type
			// that needs that command type then throws NullReferenceException instead of the
			// default case's InvalidOperationException.
			AbaCommand = command as AbaCommand;
			InjectAndEluteCommand = command as InjectAndEluteCommand;
		}

		private BaseCommand Command { get; }
		private AbaCommand AbaCommand { get; }
		private InjectAndEluteCommand InjectAndEluteCommand { get; }
		private PositionGroupType Group { get; }

        public PositioningGroup GetValue()
        {
            switch (Group)
            { 
                case PositionGroupType.FlankingSolution:
                    return AbaCommand.FlankingSolutionGroup;

                case PositionGroupType.FlankingSolutionPredip:
                    return AbaCommand.PredipGroup;

                // Both general types share the command's main positioning group.
                case PositionGroupType.General:
                case PositionGroupType.GeneralPolyPart:
                    return Command.PositioningGroup;
                    
                case PositionGroupType.GeneralPredip:
                    return Command.PredipGroup;

                case PositionGroupType.MixPosition:
                    return Command.MixWellGroup;

                case PositionGroupType.MixSolution:
                    return Command.MixSolutionGroup;

                case PositionGroupType.MixSolutionPredip:
                    return Command.PredipMixSolutionGroup;

                case PositionGroupType.ElutionSolution:
                    return InjectAndEluteCommand.ElutionSolutionGroup;

                case PositionGroupType.DepositionSolution:
                    return InjectAndEluteCommand.DepositionSolutionGroup;

                case PositionGroupType.ReturnPosition:
                    return InjectAndEluteCommand.ReturnPositionGroup;

                case PositionGroupType.WashSolution:
                    return InjectAndEluteCommand.WashSolutionGroup;

                // Reached for any enum value without a case here, including values added to
                // PositionGroupType later.
                default:
                    throw new InvalidOperationException("Encountered unknown positioning group type");
            }
        }

		/// <summary>
		/// Each case returns the value of the assignment, which is newValue; no null or type check
		/// is done on it.
		/// </summary>
		public PositioningGroup SetValue(PositioningGroup newValue)
        {
            switch (Group)
			{
				case PositionGroupType.FlankingSolution:
					// This switch must handle the same group types as GetValue, or reads and
					// writes for a type would stop matching.
					return AbaCommand.FlankingSolutionGroup = newValue;

				case PositionGroupType.FlankingSolutionPredip:
					return AbaCommand.PredipGroup = newValue;

				case PositionGroupType.General:
				case PositionGroupType.GeneralPolyPart:
					return Command.PositioningGroup = newValue;

				case PositionGroupType.GeneralPredip:
					return Command.PredipGroup = newValue;

				case PositionGroupType.MixPosition:
					return Command.MixWellGroup = newValue;

				case PositionGroupType.MixSolution:
					return Command.MixSolutionGroup = newValue;

				case PositionGroupType.MixSolutionPredip:
					return Command.PredipMixSolutionGroup = newValue;
					
				case PositionGroupType.ElutionSolution:
					return InjectAndEluteCommand.ElutionSolutionGroup = newValue;
					
				case PositionGroupType.DepositionSolution:
					return InjectAndEluteCommand.DepositionSolutionGroup = newValue;
					
				case PositionGroupType.ReturnPosition:
					return InjectAndEluteCommand.ReturnPositionGroup = newValue;
					
				case PositionGroupType.WashSolution:
					return InjectAndEluteCommand.WashSolutionGroup = newValue;

				default:
					throw new InvalidOperationException("Encountered unknown positioning group type");
			}
		}
	}
}
