/*
 * A cycle as an ordered list of commands; the KnownType attribute lets a stored template be an
 * ImmobilizationCycleTemplate.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
  [DataContract]
  [KnownType(typeof(Immobilization.ImmobilizationCycleTemplate))]
  public class CycleTemplate
  {
      /// <summary>
      /// Key strings kept for derived templates; nothing in this class reads them.
      /// </summary>
      protected const string AprogKey = "Aprog";
      protected const string DefaultModeRowKey = "DefaultModeRow";
      protected const string ModeOneHertzKey = "ModeOneHertz";
      protected const string ModeTenHertzKey = "ModeTenHertz";
      protected const string ModeFortyHertzKey = "ModeFortyHertz";

      [DataMember]
      public List<BaseCommand> CommandList { get; set; }

  }
}
