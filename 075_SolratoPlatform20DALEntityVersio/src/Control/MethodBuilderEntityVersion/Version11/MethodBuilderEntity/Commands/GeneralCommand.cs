using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   /// <summary>
   /// General Command just contains attributes of the BaseCommand, but sets the command type to Command.
   /// No need to subtypeing, as the TargetEngine checks for GeneralCommand Type
   /// </summary>
   [DataContract]
   public sealed class GeneralCommand : AnalyteCommand
   {

   }
}
