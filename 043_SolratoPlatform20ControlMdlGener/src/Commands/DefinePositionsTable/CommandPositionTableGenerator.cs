/*
 * Fills a define-positions table for one command. It builds one table row for each channel of each
 * position row that passes the row predicate, and one value for each header in that row. A header
 * whose type is not Standard is filled by the value generator's custom-variable method; the rest
 * go to its standard-variable method. Each finished row is passed, together with the header names,
 * to the position handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public class CommandPositionTableGenerator<TCommand>
        where TCommand : BaseCommand
    {
        private readonly IPositionTableValueGenerator<TCommand> _valueGenerator;
        /// <summary>
        /// Decides which position rows of the cycle data contribute table rows; rows it rejects
        /// produce no output at all.
        /// </summary>
        private readonly Func<ICommandPositionRow, bool> _rowPredicate;

        public CommandPositionTableGenerator(IPositionTableValueGenerator<TCommand> valueGenerator,
            Func<ICommandPositionRow, bool> rowPredicate)
        {
            _valueGenerator = valueGenerator;
            _rowPredicate = rowPredicate;
        }

        public void Generate(PositionTableGenerationParameters<TCommand> args, MethodMdlDefinePositionHandler definePositionsTableHandler, List<DefinePositionsTableHeader> headers)
        {
            // The query is lazy, so the generators only run when the loop below enumerates it.
            // Each custom header is matched to the channel's custom variable whose
            // NameWithTypeSuffix equals the header name; with no match, FirstOrDefault passes null
            // to the generator.
            var values = from row in args.CycleData.PositionRows.Where(_rowPredicate)
                         from channel in row.Channels
                         select from header in headers
                                select header.PositionVariableType != DefinePositionVariableType.Standard
                                    ? Merge(header.Name, _valueGenerator.GenerateForCustomVariable(channel.CustomVariableValues.FirstOrDefault(x => x.NameWithTypeSuffix == header.Name), RepackageParameters(args, row, channel)))
                                    : Merge(header.Name, _valueGenerator.GenerateForStandardVariable(header.Name, RepackageParameters(args, row, channel)));

            // Values in each row follow header order, so index i of a row belongs to
            // headerNames[i]. For example, two matching position rows with four channels each give
            // eight AddPositionRow calls.
            var headerNames = headers.Select(h => h.Name).ToList();
            foreach (var row in values)
            {
                definePositionsTableHandler.AddPositionRow(headerNames, row.ToList());
            }
        }

        private static DefinePositionValue Merge(string header, DefinePositionTableValue value)
        {
            // Attaches the column name to a generated value and keeps its GxP lock flag.
            return new DefinePositionValue(value.Value, header, value.GxpLocked);
        }

        /// <summary>
        /// Adds the current row and channel to the command-level arguments, so each cell's
        /// generator sees a single parameter object.
        /// </summary>
        private static PositionTableValueGenerationParameters<TCommand> RepackageParameters(PositionTableGenerationParameters<TCommand> args, ICommandPositionRow row, ICommandChannelCycleData channel)
        {
            return new PositionTableValueGenerationParameters<TCommand>(args.Command, args.CycleData, args.UsedBuffer, args.Control, args.IsGxPLocked, row, channel);
        }
    }
}
