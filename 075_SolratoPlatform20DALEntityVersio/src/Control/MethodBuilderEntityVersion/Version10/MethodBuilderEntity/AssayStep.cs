using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
   /// <summary>
   /// Represents an assay step. This can be a recursive structure.
   /// </summary>
   [DataContract]
   [KnownType(typeof(CycleTemplate))]
   [KnownType(typeof(Immobilization.ImmobilizationCycleTemplate))]
   // ReSharper disable once PossibleInfiniteInheritance
   // This is not an infinite inheritance_ as this class only inherits from Object
   public class AssayStep
   {
      /// <summary>
      /// Backing fields for plain accessors. They hold no extra logic.
      /// </summary>
      private int _nameIdentifier;
      private AssayStepType _assayStepType;

      #region Properties

      /// <summary>
      /// The step name
      /// </summary>
      [DataMember]
      public string Name { get; set; }

      /// <summary>
      /// This property only stores the value. It does no checking or renumbering.
      /// </summary>
      [DataMember]
      public int NameIdentifier
      {
         get { return _nameIdentifier; }
         set
         {
            _nameIdentifier = value;
         }
      }

      /// <summary>
      /// This type is changed from CycleRun to Cycle. You must not change this since we would end up into compatibility issues.
      /// </summary>
      [DataMember(Name = "Type")]
      public AssayStepType AssayStepType
      {
         get
         {
            return _assayStepType;
         }
         set
         {
            _assayStepType = value;
         }
      }

      /// <summary>
      /// Contains all cycles of the step or child steps, depending on the repetition attributes First, Last, Every, Distribute
      /// </summary>
      [DataMember(Name = "CycleRunList")]
      public AssayStepCycleRunCollection CycleRunCollection { get; set; }

      /// <summary>
      /// Stored under its own name, separately from CycleRunList. Renaming either one would break
      /// older files.
      /// </summary>
      [DataMember(Name = "TotalCycleRunList")]
      public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

      /// <summary>
      /// Gets or sets the cycle template.
      /// Only used in DisplayType.CycleRun and DisplayType.EnhanceSensitivity, otherwise it will always be NULL
      /// </summary>
      [DataMember(Name = "Cycle")]
      public CycleTemplate CycleTemplate { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this <see cref="AssayStep"/> is for GxP.
      /// </summary>
      /// <value><c>true</c> if GxP is locked; otherwise, <c>false</c>.</value>
      [DataMember(Name = "IsGxPLocked")]
      public bool IsGxPLocked { get; set; }

      /// <summary>
      /// Childsteps, or nested steps, of the current step. They are only visible for DisplayType.Method
      /// </summary>
      [DataMember]
      public AssayStepCollection ChildSteps { get; set; }

      /// <summary>
      /// If true, the step has to be the method's first child step at the same hierarchy level
      /// </summary>
      [DataMember]
      public bool First { get; set; }

      /// <summary>
      /// If true, the step has to be the method's last child step at the same hierarchy level
      /// </summary>
      [DataMember]
      public bool Last { get; set; }

      /// <summary>
      /// Defines the repetition interval based on the Distribute property
      /// </summary>
      [DataMember]
      public int Every { get; set; }

      /// <summary>
      /// Defines the interval distribution of a repeatable step based on the Every property
      /// </summary>
      [DataMember]
      public int Distribute { get; set; }

      /// <summary>
      /// Distribute type to use for recurrent step cycle runs when using steps with volume allocation
      /// </summary>
      [DataMember]
      public RecurrenceType RecurrenceType { get; set; }

      /// <summary>
      /// Gets or sets the analysis temperature.
      /// </summary>
      /// <value>The analysis temperature.</value>
      [DataMember]
      public int AnalysisTemperature { get; set; }

      /// <summary>
      /// May be null after loading if the file has no such element, because DataContract
      /// deserialization does not run constructors.
      /// </summary>
      [DataMember]
      public List<ChannelSelection> ChannelSelections { get; set; }
      #endregion
  }
}
