/*
 * Keeps the ordered command list of a cycle template and edits it by append, insert, remove and
 * move, each optionally followed by IdHandler renumbering, which renames every top-level command
 * by its type and its rank among commands of that type. Clone builds a new template from each
 * command's own Clone result, and ToXml and ParseXml turn a template into XML text and back. The
 * KnownType attributes name the BaseCommand subclasses that may sit in CommandList, so data
 * contract serialization can resolve them. AddCurveDataIsUsed writes a line listing unused
 * channels into a caller's text builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Solrato.Platform20.Common.MethodBuilderModel.Factory;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.XmlSerialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    [DataContractAttribute(Name = "CycleTemplate")]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(AbaCommand))]
    [KnownType(typeof(BaseImmobilizationCommand))]
    [KnownType(typeof(InjectImmobilizationCommand))]
    [KnownType(typeof(WashImmobilizationCommand))]
    public partial class CycleTemplate : IDisposable, ICloneable
    {
        private bool _disposed;

        public CycleTemplate()
        {
            CommandList = new List<BaseCommand>();
        }

        /// <summary>
        /// Created empty by the constructor; only this class and its subclasses can replace it, and
        /// its order is the order that the add, insert and move methods edit.
        /// </summary>
        public List<BaseCommand> CommandList { get; protected set; }

        /// <summary>
        /// Returns a list containing the child commands and the parent commands
        /// </summary>
        public List<BaseCommand> FetchCommandsAndChildCommands()
        {
            var commandsList = new List<BaseCommand>();

            // Children come before their parent, so a template [P1 with children c1, c2; P2]
            // yields [c1, c2, P1, P2]; only one level of ChildCommands is flattened.
            foreach (var command in CommandList)
            {
                //Add any Child commands first
                commandsList.AddRange(command.ChildCommands);

                //then add the parent command
                commandsList.Add(command);
            }

            return commandsList;
        }

        /// <summary>
        /// Creates a command without name, creates onload who is needed for pepper
        /// </summary>
        /// <param name="method"></param>
        /// <param name="type"></param>
        /// <param name="assayStepType"></param>
        /// <param name="updateCommandNameIdentifiers"></param>
        /// <returns></returns>
        public BaseCommand AddCommand(Method method, CommandType type, AssayStepType assayStepType, bool updateCommandNameIdentifiers)
        {
            // Create without name, create onload who is needed for pepper.
            var command = CommandFactory.CreateCommand(method, type, string.Empty, 0, assayStepType);
            
            CommandList.Add(command);
            // When the flag is false, no command's Name or NameIdentifier is touched here.
            if (updateCommandNameIdentifiers)
                IdHandler.UpdateAllCommandNameIdentifier(CommandList);
            
            return command;
        }

        /// <summary>
        /// Make a copy of the selected template
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            var clone = new CycleTemplate();

            foreach (var command in CommandList)
            {
                // Each element is placed in a new list, so adding, removing or reordering commands
                // in the clone leaves this template's list unchanged.
                clone.CommandList.Add(command.Clone());
            }
            return clone;
        }

        public void AddCommandAtPosition(BaseCommand command, int position, bool updateCommandNameIdentifiers)
        {
            // List.Insert accepts positions 0 through Count, where Count appends; any other value
            // throws ArgumentOutOfRangeException before any renumbering.
            CommandList.Insert(position, command);
            
            if (updateCommandNameIdentifiers)
                IdHandler.UpdateAllCommandNameIdentifier(CommandList);
        }

        public void RemoveCommand(BaseCommand command, bool updateCommandNameIdentifiers)
        {
            // A command that is not in the list is a no-op, and then no renumbering happens
            // either.
            if (CommandList.Contains(command))
            {
                CommandList.Remove(command);
                
                if (updateCommandNameIdentifiers)
                    IdHandler.UpdateAllCommandNameIdentifier(CommandList);
            }
        }

        /// <summary>
        /// Move an item
        /// </summary>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
        /// <param name="updateCommandNameIdentifiers"></param>
        /// <returns></returns>
        public bool MoveCommand(int oldIndex, int newIndex, bool updateCommandNameIdentifiers)
        {
            if (oldIndex < 0 || oldIndex > CommandList.Count() - 1)
            {
                throw new ArgumentException("oldIndex out of bounds");
            }

            if (newIndex < 0 || newIndex > CommandList.Count() - 1)
            {
                throw new ArgumentException("nexIndex out of bounds");
            }
            // newIndex counts positions after the removal: moving 0 to 2 in [A, B, C] removes A to
            // get [B, C], then inserts at 2, giving [B, C, A]. Both indexes were checked to be
            // below Count, so the last slot is the furthest target.
            var command = CommandList.ElementAt(oldIndex);
            CommandList.Remove(command);
            CommandList.Insert(newIndex, command);
            
            if (updateCommandNameIdentifiers)
                IdHandler.UpdateAllCommandNameIdentifier(CommandList);
            
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only the flag is set; CommandList and its commands are left as they are.
                _disposed = true;
            }
        }

        protected static void AddCurveDataIsUsed(List<ChannelSelection> channelSelections, StringBuilder aprogBuilder)
        {
            if (aprogBuilder == null) throw new ArgumentNullException("aprogBuilder");
            string curveDataIsUsed = null;

            // Only channels whose IsChannelUsed is false are gathered; for channels 1, 2 and 3
            // with 1 and 3 unused, the loop builds "1,3" and the line written is "CURVEDATA IsUsed
            // False -c1,3".
            foreach (var channel in channelSelections.Where(c => !c.IsChannelUsed))
            {

                // The comma is added only once something is already collected, so the list never
                // starts with a comma.
                if (!string.IsNullOrEmpty(curveDataIsUsed))
                {
                    curveDataIsUsed += ",";
                }

                curveDataIsUsed += channel.ChannelNumber;
            }

            // When every channel is used, nothing is appended to the builder.
            if (!string.IsNullOrEmpty(curveDataIsUsed))
            {
                aprogBuilder.AppendLine(string.Format("CURVEDATA IsUsed False -c{0}", curveDataIsUsed));
            }
        }

        public string ToXml()
        {
            // ParseXml below reverses this with the same generic serializer type.
            var serializer = new XmlSerializer<CycleTemplate>();
            return serializer.ToXmlString(this);
        }

        public static CycleTemplate ParseXml(string xml)
        {
            var deserialize = new XmlSerializer<CycleTemplate>();
            return deserialize.ParseXml(xml);
        }
    }
}
