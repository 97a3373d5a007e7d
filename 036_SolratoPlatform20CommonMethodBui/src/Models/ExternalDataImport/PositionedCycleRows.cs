/*
 * Maps imported table rows onto a command's position rows by matching each row's plate position to
 * the channel that uses it. ValidatePositions checks that every command's positions share one
 * plate row and one positioning group before anything is applied. ApplyColumnMappings then writes
 * positions and cell values to the channels, using PlateMappingToUse to decide plate size from the
 * plate-id cell of the first row. Afterwards it calls ApplyChannelCloningForReagentBottle, which
 * builds or checks the shared reagent bottle content passed in by ref and copies it onto every
 * used channel of bottle rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
  /// <summary>
  /// Each imported row carries plate positions, and the plate mappings tie plate-id values to plate
  /// layouts.
  /// </summary>
  public class PositionedCycleRows : ICycleRows
  {
    public PositionedCycleRows(List<CycleRow> rows, List<PlateMapping> plateMappings)
    {
      Rows = rows;
      PlateMappings = plateMappings;
    }

    public List<CycleRow> Rows { get; }

    public List<PlateMapping> PlateMappings { get; }

    /// <summary>
    /// Returns the first failure found, with true and a message, or false and an empty message when
    /// all commands pass. Commands with a plate-id column read the plate id from the data, and
    /// other commands fall back to the first plate mapping.
    /// </summary>
    public ValidationResult ValidatePositions(List<BaseCommand> commands, List<SelectionColumn> columns)
    {
      foreach (BaseCommand command in commands)
      {
        SelectionColumn commandPlateIdColumn = columns.FirstOrDefault(c => c.IsPlateIdColumn && c.Command == command);
        List<SelectionColumn> commandPositionColumns = columns.Where(c => c.IsPositionColumn && c.Command == command).ToList();

        if (commandPlateIdColumn != null)
        {
          int plateColumnIndex = columns.IndexOf(commandPlateIdColumn);
  
          foreach (SelectionColumn positionColumn in commandPositionColumns)
          {
            int positionColumnIndex = columns.IndexOf(positionColumn);
            // Only the first row's plate id is read, so all rows of a command are checked against
            // one plate. This requires at least one row.
            string plateId = Rows.First().Row[plateColumnIndex].Value;
            PlateMapping plateMappingForPlateId = PlateMappings.FirstOrDefault(z => z.TableName.Equals(plateId, StringComparison.CurrentCultureIgnoreCase));
            // If no mapping matches the plate id, including a blank id, the plate is treated as a
            // 96 plate.
            bool is96Plate = plateMappingForPlateId?.Is96Plate ?? true;
            List<bool> positionRightValues = new List<bool>();
            List<int> rows = new List<int>();

            foreach (CycleRow cycleRow in Rows)
            {
              ImportedVialPosition position = cycleRow.Row[positionColumnIndex].PlatePosition;
              if (position != null)
              {
                // A blank plate id is accepted only for the bottle position. Any plate position
                // without an id stops validation at once.
                if (string.IsNullOrWhiteSpace(plateId) && !position.IsBottle)
                {
                  return new ValidationResult(true, Formatter.Invariant($"Missing plate id for position: {position}. Only the \"Reagent Bottle\" position can be used without a plate id."));
                }

                // Rows whose position cell is empty are left out of both checks.
                positionRightValues.Add(position.IsRightPosition(is96Plate));
                rows.Add(position.Row);
              }
            }

            // A mix of true and false means positions from both positioning groups, for example A1
            // together with B1 on a 384 plate.
            if (positionRightValues.Distinct().Count() > 1)
            {
              return new ValidationResult(
                true,
                "Import within a 384-plate can only be applied if all positions belong to the same positioning group (A1, C1, E1…) or (B1, D1, F1…).");
            }

            // Example: positions A1 and B1 lie in different plate rows, give two distinct row
            // values, and fail this check.
            if (rows.Distinct().Count() > 1)
            {
              return new ValidationResult(true, "Import cannot be applied if any command uses different plate rows in the same cycle.");
            }
          }
        }
        else
        {
          int plateColumnIndex = -1;
          // With a negative index PlateMappingToUse returns the first mapping, so PlateMappings
          // needs at least one entry.
          PlateMapping plateMapping = PlateMappingToUse(plateColumnIndex);

          foreach (SelectionColumn positionColumn in commandPositionColumns)
          {
            int positionColumnIndex = columns.IndexOf(positionColumn);
            List<bool> positionRightValues = new List<bool>();
            List<int> rows = new List<int>();
            foreach (CycleRow cycleRow in Rows)
            {
              if (cycleRow.Row[positionColumnIndex].PlatePosition != null)
              {
                positionRightValues.Add(cycleRow.Row[positionColumnIndex].PlatePosition.IsRightPosition(plateMapping.Is96Plate));
                rows.Add(cycleRow.Row[positionColumnIndex].PlatePosition.Row);
              }
            }

            if (positionRightValues.Distinct().Count() > 1)
            {
              return new ValidationResult(
                true,
                "Import within a 384-plate can only be applied if all positions belong to the same positioning group (A1, C1, E1…) or (B1, D1, F1…).");
            }

            if (rows.Distinct().Count() > 1)
            {
              return new ValidationResult(true, "Import cannot be applied if any command uses different plate rows in the same cycle.");
            }
          }
        }
      }

      return new ValidationResult(false, string.Empty);
    }

    /// <summary>
    /// Only columns whose command Id equals the data's command are applied. The reagent bottle step
    /// runs last, after all values for this command are in place.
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

      for (int index = 0; index < columns.Count; index++)
      {
        SelectionColumn column = columns[index];
        if (column.Command != null && column.Command.Id == data.Command.Id)
        {
          // SingleOrDefault throws if a command has more than one plate-id column. With none, the
          // index is -1 and the first mapping is used.
          SelectionColumn plateIdColumn = columns.SingleOrDefault(c => c.IsPlateIdColumn && c.Command != null && c.Command.Id == column.Command.Id);
          int plateColumnIndex = plateIdColumn != null ? columns.IndexOf(plateIdColumn) : -1;
          PlateMapping plateMapping = PlateMappingToUse(plateColumnIndex);

          SelectionColumn positionColumn = columns.FirstOrDefault(c => c.IsPositionColumn && c.Command != null && c.Command.Id == column.Command.Id);
          if (positionColumn == null)
          {
            // If the command has no position column of its own, the first position column of any
            // command decides which row serves which channel.
            positionColumn = columns.FirstOrDefault(c => c.IsPositionColumn);
          }

          int firstPositionColumnIndex = columns.IndexOf(positionColumn);
          // If no mapping matches the plate id, the plate is treated as a 96 plate.
          bool is96Plate = true;
          if (plateMapping != null)
          {
            is96Plate = plateMapping.Is96Plate;
          }

          // CanBeAppliedTo filters out position rows this column must not touch.
          foreach (ICommandPositionRow row in data.PositionRows.Where(column.CanBeAppliedTo))
          {
            if (column.IsPositionColumn)
            {
              // Rows given an imported position are marked as locked.
              row.PositionLocked = true;
            }

            foreach (ICommandChannelCycleData positionedChannel in row.Channels)
            {
              int channelNumber = positionedChannel.ChannelNumber;
              if (column.IsPositionColumn)
              {
                // A position column takes its value from the first row only, so every channel in
                // the row gets the same starting position, and the column works out the channel's
                // own position from it.
                ImportedVialPosition rowPosition = Rows[0].Position(index);
                column.ApplyPosition(rowPosition, data, channelNumber, plateMapping);
              }
              else
              {
                // A data column uses the row whose position in the position column is used by this
                // channel on the current plate size. If several rows match, the first one wins.
                CycleRow cycleRow = Rows.FirstOrDefault(r => r.Position(firstPositionColumnIndex).IsUsedByChannelNumber(channelNumber, is96Plate));

                if (column.Command.Id == data.Command.Id)
                {
                  if (cycleRow != null)
                  {
                    TableDataCell cell = cycleRow[index];
                    column.ApplyData(cell, data, channelNumber);
                  }
                  else
                  {
                    // Channels that no imported row covers are passed on as having no data, not
                    // skipped.
                    column.ApplyNoDataGiven(data, channelNumber);
                  }
                }
              }
            }
          }
        }
      }

      ApplyChannelCloningForReagentBottle(data, ref customReagentFlaskContent);
    }

    /// <summary>
    /// Builds the content for the reagent bottle from one channel. Concentration, dilution and
    /// molecular weight are copied only when the command has them as a variable or as a fixed
    /// value. Otherwise they are set to NotUsed, so two imports compare equal on values the command
    /// does not use.
    /// </summary>
    public static PositioningVial CreateCustomReagentFlaskContent(ICommandChannelCycleData source, BaseCommand command)
    {
      // Custom variable values are copied by name, value and value type, with the type kept as its
      // integer value.
      List<PositioningVialVariable> positioningVialVariables = new List<PositioningVialVariable>(source.CustomVariableValues.Select(v => new PositioningVialVariable(v.Name, v.Value, (int) v.ValueType)));
      
      PositioningValue<double?> positioningConcentration;
      if (command.IsConcentrationVariable || command.Concentration.HasValue)
      {
        positioningConcentration = new PositioningValue<double?>(source.Concentration);
      }
      else
      {
        positioningConcentration = PositioningValue<double?>.NotUsed;
      }

      PositioningValue<double?> positioningDilution;
      if (command.IsDilutionVariable || command.Dilution.HasValue)
      {
        positioningDilution = new PositioningValue<double?>(source.Dilution);
      }
      else
      {
        positioningDilution = PositioningValue<double?>.NotUsed;
      }

      PositioningValue<double?> positioningMolecularWeight;
      if (command.IsMolecularWeightVariable || command.MolecularWeight.HasValue)
      {
        positioningMolecularWeight = new PositioningValue<double?>(source.MolecularWeight);
      }
      else
      {
        positioningMolecularWeight = PositioningValue<double?>.NotUsed;
      }

      PositioningVial candidate = new PositioningVial(source.SolutionName, 
        PositionRowType.Injection, 
        positioningVialVariables,
        true);

      return candidate
        .WithConcentration(positioningConcentration)
        .WithDilution(positioningDilution)
        .WithMolecularWeight(positioningMolecularWeight);
    }

    /// <summary>
    /// Explains the first difference found, checking solution, concentration, dilution and
    /// molecular weight in that order. Missing values count as a value of 0, and if all four match,
    /// the difference is put down to the custom variables.
    /// </summary>
    private static string GetReagentFlaskMismatchDescription(PositioningVial customReagentFlaskContent, PositioningVial mismatchVial)
    {
      if (!customReagentFlaskContent.Solution.Equals(mismatchVial.Solution))
      {
        return string.Format(CultureInfo.CurrentCulture, "Solution '{0}' does not match reagent bottle '{1}'", mismatchVial.Solution, customReagentFlaskContent.Solution);
      }

      PositioningValue<double?> originalConcentration = customReagentFlaskContent?.Concentration ?? new PositioningValue<double?>(0);
      PositioningValue<double?> mismatchConcentration = mismatchVial?.Concentration ?? new PositioningValue<double?>(0);
      if (!originalConcentration.Equals(mismatchConcentration))
      {
        return string.Format(CultureInfo.CurrentCulture, "Concentraction '{0}' does not match reagent bottle '{1}'", mismatchConcentration, originalConcentration);
      }

      PositioningValue<double?> originalDilution = customReagentFlaskContent?.Dilution ?? new PositioningValue<double?>(0);
      PositioningValue<double?> mismatchDilution = mismatchVial?.Dilution ?? new PositioningValue<double?>(0);
      if (!originalDilution.Equals(mismatchDilution))
      {
        return string.Format(CultureInfo.CurrentCulture, "Dilution '{0}' does not match reagent bottle '{1}'", mismatchDilution, originalDilution);
      }

      PositioningValue<double?> originalMolWeight = customReagentFlaskContent?.MolecularWeight ?? new PositioningValue<double?>(0);
      PositioningValue<double?> mismatchMolWeight = mismatchVial?.MolecularWeight ?? new PositioningValue<double?>(0);
      if (!originalMolWeight.Equals(mismatchMolWeight))
      {
        return string.Format(CultureInfo.CurrentCulture, "Molecular weight '{0}' does not match reagent bottle '{1}'", mismatchMolWeight, originalMolWeight);
      }

      return "Custom variables does not match reagent bottle";
    }

    /// <summary>
    /// Only position rows whose first channel sits at the bottle position are handled. The first
    /// such row fixes the bottle content when the caller passed null, and the ref parameter returns
    /// that content to the caller. Any later bottle row must produce equal content, or the import
    /// fails with a message naming the first difference.
    /// </summary>
    public static void ApplyChannelCloningForReagentBottle(CommandCycleData data, ref PositioningVial customReagentFlaskContent)
    {
      List<CustomVariable> clonedVariables = null;

      foreach (var posRow in data.PositionRows)
      {
        var firstChannel = posRow.Channels.First();
        if (firstChannel.SolutionPosition?.IsBottle ?? false)
        {
          if (customReagentFlaskContent == null)
          {
            customReagentFlaskContent = CreateCustomReagentFlaskContent(firstChannel, data.Command);
          }
          else
          {
            var importContent = CreateCustomReagentFlaskContent(firstChannel, data.Command);
            if (!customReagentFlaskContent.Equals(importContent))
            {
              throw new ExternalDataImportValidationException(string.Join(Environment.NewLine,
                "Solution name and other variables must be identical when importing to the reagent bottle.", 
                "",
                GetReagentFlaskMismatchDescription(customReagentFlaskContent, importContent)));
            }
          }

          // The bottle's variables are turned into custom variables once per call, with ids
          // numbered from 1, so three variables get ids 1, 2 and 3.
          if (clonedVariables == null)
          {
            int customVariableId = 1;
            clonedVariables = customReagentFlaskContent.Variables.Select(v => new CustomVariable
            {
              Name      = v.Name,
              Id        = customVariableId++,
              Value     = v.Value,
              ValueType = (VariableValueType) v.ValueType
            }).ToList();
          }

          // Every used channel of a bottle row is overwritten with the bottle's values, and
          // channels that are not used keep theirs. Each channel gets its own clones, so no two
          // channels share a variable object.
          foreach (var importChannel in posRow.Channels)
          {
            if (importChannel.IsChannelUsed)
            {
              importChannel.Concentration = customReagentFlaskContent.Concentration.Value;
              importChannel.Dilution = customReagentFlaskContent.Dilution.Value;
              importChannel.MolecularWeight = customReagentFlaskContent.MolecularWeight.Value;                          
              importChannel.SolutionName = customReagentFlaskContent.Solution;
              importChannel.CustomVariableValues.Clear();
              importChannel.CustomVariableValues.AddRange(clonedVariables.Select(v => v.Clone()));
            }
          }
        }
      }
    }

    /// <summary>
    /// A single mapping, or no plate-id column, means the first mapping is used. Otherwise the
    /// plate-id cell of the first row is matched to a table name, ignoring case in the current
    /// culture. The result is null when none matches and throws when more than one matches.
    /// </summary>
    public PlateMapping PlateMappingToUse(int plateColumnIndex)
    {
      if (PlateMappings.Count == 1 || plateColumnIndex < 0)
      {
        return PlateMappings[0];
      }

      return PlateMappings.SingleOrDefault(m => m.TableName.Equals(this.Rows[0][plateColumnIndex].Value, StringComparison.CurrentCultureIgnoreCase));
    }
  }
}
