/*
 * Answers position questions about immobilization commands in an ordered list. It can tell whether
 * a command is the first plain inject after the ligand inject, and whether any plain inject
 * follows a given command. Both methods pair each command with its index after casting every
 * element to BaseImmobilizationCommand, so the list must hold only such commands and must contain
 * currentCommand, or the cast or First throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    public static class InjectHelper
    {
        public static bool IsFirstInjectAfterLigandInject(List<BaseCommand> commandList, BaseImmobilizationCommand currentCommand)
        {
            List<Tuple<BaseImmobilizationCommand, int>> commandTupleList = commandList.Select((item, index) => new Tuple<BaseImmobilizationCommand, int>((BaseImmobilizationCommand)item, index)).ToList();

            int commandIndex = commandTupleList.First(x => x.Item1 == currentCommand).Item2;
            
            // A list holding only the current command has no ligand inject before it.
            if (commandList.Count == 1 && commandIndex == 0)
            {
                return false;
            }

            // Takes the first ligand inject in the list; First throws InvalidOperationException if
            // there is none.
            int ligandInjectIndex = commandTupleList.First(x => x.Item1.CommandImmobilizationType == CommandTypeImmobilization.LigandInject).Item2;

            if (ligandInjectIndex > commandIndex)
            {
                return false;
            }
                                
            // Min throws InvalidOperationException when no plain Inject follows the ligand inject.
            // Example: for [LigandInject, other, Inject, Inject] the minimum index is 2, so only
            // the command at index 2 returns true.
            return commandTupleList.Where(x => x.Item2 > ligandInjectIndex && x.Item1.CommandImmobilizationType == CommandTypeImmobilization.Inject).Select(x => x.Item2).Min() == commandIndex;
        }
        
        public static bool AnyInjectCommandAfterLigandCommand(List<BaseCommand> commandList, BaseImmobilizationCommand currentCommand)
        {
            List<Tuple<BaseImmobilizationCommand, int>> commandTupleList = commandList.Select((item, index) => new Tuple<BaseImmobilizationCommand, int>((BaseImmobilizationCommand)item, index)).ToList();
            
            // ligandIndex holds the position of currentCommand itself; the result is true if any
            // plain Inject sits later in the list.
            int ligandIndex = commandTupleList.First(x => x.Item1 == currentCommand).Item2;
            
            return commandTupleList.Any(x => x.Item2 > ligandIndex && x.Item1.CommandImmobilizationType == CommandTypeImmobilization.Inject);
        }
    }
}
