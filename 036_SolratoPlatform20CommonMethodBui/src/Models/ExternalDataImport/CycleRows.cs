/*
 * Copies imported table cells onto a command's channels, choosing the table row by channel number.
 * ApplyColumnMappings walks every column assigned to the data's command, uses that column's index
 * as the cell index, and hands each channel its cell through the column. ValidatePositions
 * performs no checks.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
  public class CycleRows : ICycleRows
  {
    internal readonly List<TableDataRow> Rows;

    public CycleRows(List<TableDataRow> rows)
    {
      Rows = rows;
    }

    /// <summary>
    /// Always returns the no-error result, the same value the positioned variant returns when every
    /// check passes.
    /// </summary>
    public ValidationResult ValidatePositions(List<BaseCommand> commands, List<SelectionColumn> columns)
    {
      return new ValidationResult(false, string.Empty);
    }

    /// <summary>
    /// The reagent flask parameter is accepted but not read or changed here.
    /// </summary>
    public void ApplyColumnMappings(CommandCycleData data, IList<SelectionColumn> columns, ref PositioningVial customReagentFlaskContent)
    {
      if (data == null)
      {
        throw new ArgumentNullException(nameof(data));
      }

      if (columns == null)
      {
        throw new ArgumentNullException(nameof(columns));
      }

      foreach (SelectionColumn column in columns)
      {
        if (column.Command != null && column.Command.Id == data.Command.Id)
        {
          int index = columns.IndexOf(column);

          foreach (ICommandPositionRow row in data.PositionRows)
          {
            foreach (ICommandChannelCycleData positionedChannel in row.Channels)
            {
              // Channel numbers start at 1, so channel 1 reads Rows[0] and channel 3 reads
              // Rows[2]. A channel with no matching row, such as channel 5 with four rows, is
              // skipped.
              int channelIndex = positionedChannel.ChannelNumber - 1;
              if (Rows.Count > channelIndex)
              {
                TableDataCell cell = Rows[channelIndex].Cells[index];
                column.ApplyData(cell, data, positionedChannel.ChannelNumber);
              }
            }
          }
        }
      }
    }
  }
}
