using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	/// <summary>
	/// Class holding generator for a command.
	/// </summary>
	/// <typeparam name="TCommand">Type of the command.</typeparam>
	public class CommandPositionTableGenerator<TCommand>
	{
		private readonly IPositionTableValueGenerator<TCommand> _valueGenerator;
		private readonly Func<ICommandPositionRow, bool> _rowPredicate;

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandPositionTableGenerator{TCommand}" /> class.
		/// </summary>
		/// <param name="valueGenerator">The position generator.</param>
		/// <param name="rowPredicate">The row predicate to control what rows to include in the position table.</param>
		public CommandPositionTableGenerator(IPositionTableValueGenerator<TCommand> valueGenerator, Func<ICommandPositionRow, bool> rowPredicate)
		{
			_valueGenerator = valueGenerator;
			_rowPredicate = rowPredicate;
		}

		/// <summary>
		/// Generates the specified arguments.
		/// </summary>
		/// <param name="args">The arguments.</param>
		/// <param name="definePositionsTableHandler">The define positions table handler.</param>
		/// <param name="headers">The headers.</param>
		public void Generate(PositionTableGenerationParameters<TCommand> args, MethodMdlDefinePositionHandler definePositionsTableHandler, List<DefinePositionsTableHeader> headers)
		{
			// This is lazy: values are only generated while the loop below enumerates it. The
			// output has one row per channel of every row that passes the predicate, and its cells
			// follow the order of the headers.
			var rows = args.CycleData.PositionRows
				.Where(_rowPredicate)
				.SelectMany(row => row
					.Channels
					.Select(channel => headers
						.Select(header => header.PositionVariableType != DefinePositionVariableType.Standard
							? Merge(header.Name, _valueGenerator.GenerateForCustomVariable(channel.CustomVariableValues.FirstOrDefault(x => x.NameWithTypeSuffix == header.Name), RepackageParameters(args, row, channel)))
							: Merge(header.Name, _valueGenerator.GenerateForStandardVariable(header.Name, RepackageParameters(args, row, channel))))));

			// The column names are taken once and shared by every row, so each value list lines up
			// with them by index.
			var columnNames = headers.Select(h => h.Name).ToList();
			foreach (var r in rows)
			{
				definePositionsTableHandler.AddPositionRow(columnNames, r.ToList());
			}
		}

		private static DefinePositionValue Merge(string header, DefinePositionTableValue value)
		{
			return new DefinePositionValue(value.Value, header, value.GxpLocked);
		}

		private static PositionTableValueGenerationParameters<TCommand> RepackageParameters(PositionTableGenerationParameters<TCommand> args, ICommandPositionRow row, ICommandChannelCycleData channel)
		{
			return new PositionTableValueGenerationParameters<TCommand>(args.Command, args.CycleData, args.UsedBuffer, args.Control, args.IsGxPLocked, row, channel);
		}
	}
}
