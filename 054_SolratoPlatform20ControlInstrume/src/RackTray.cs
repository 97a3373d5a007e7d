namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Control.Interfaces;

    /// <summary>
    /// Represents tray rack
    /// </summary>
    public class RackTray : IRackTray
    {
        /// <summary>
        /// Always holds both Reagent and Sample keys, possibly with null values, so GetRack for
        /// those types never throws; other types throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<RackType, IRack> _racks;
        private bool _isUsed;
        #region Constructing  
        
        /// <summary>
        /// Construct from arguments
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="reagentRack"></param>
        /// <param name="sampleRack"></param>
        public RackTray(int id, String name, IRack reagentRack, IRack sampleRack)
        {
            _racks = new Dictionary<RackType, IRack>();

            Id = id;
            Name = name;
            // The reagent slot also accepts Sample and Empty racks; other types
            // are rejected.
            if ((null != reagentRack)&&
                (RackType.Reagent!=reagentRack.Type)&&
                (RackType.Sample!=reagentRack.Type)&&
                (RackType.Empty!=reagentRack.Type))
            {
                throw new ArgumentException("Unknown Rack: Reagent - "+reagentRack.Type);
            }
            _racks[RackType.Reagent] = reagentRack;
            // The sample slot accepts only Sample or Empty racks, or null.
            if ((null != sampleRack)&&
                (RackType.Sample!=sampleRack.Type)&&
                (RackType.Empty!=sampleRack.Type))
            {
                throw new ArgumentException("Unknown Rack type: Sample - "+sampleRack.Type);
            }
            _racks[RackType.Sample] = sampleRack;
        }

        /// <summary>
        /// Construct from arguments
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public RackTray(int id, String name)
        {
            _racks = new Dictionary<RackType, IRack>();

            Id = id;
            Name = name;
            // Both keys are added with null values so the getters find them.
            _racks[RackType.Reagent] = null;
            _racks[RackType.Sample] = null;
        }

        #endregion Constructing
        #region Interface Properties
        /// <summary>
        /// Place on the Hotel positions
        /// </summary>
        public int TrayPositionInHotel { get; set; }

        /// <summary>
        /// Read access to old id
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Name
        /// </summary>
        public String Name { get; set;} 

        /// <summary>
        /// true when Name has been set manually
        /// </summary>
        public bool ManualName { get; set;} 

        /// <summary>
        /// When the tray is used (by a MethodRun
        /// </summary>
        public int UsedUntilCycle { get; set; }
        
        /// <summary>
        /// Description of reagents
        /// </summary>
        public String ReagentRackDescription
        {
            get
            {
                if (null == GetRack(RackType.Reagent))
                {
                    return "None";
                }
                return GetRack(RackType.Reagent).Name;
            }
        }

        /// <summary>
        /// Description of sample
        /// </summary>
        public String SampleRackDescription
        {
            get
            {
                if (null == GetRack(RackType.Sample))
                {
                    return "None";
                }
                return GetRack(RackType.Sample).Name;
            }
        }

        /// <summary>
        /// Description of both racks
        /// </summary>
        public String RacksDescription
        {
            get
            {
                String descriptionL;
                if (null == GetRack(RackType.Reagent))
                {
                    descriptionL = "None";
                }
                else
                {
                    descriptionL = GetRack(RackType.Reagent).Name;
                }
                descriptionL += " ";
                if (null == GetRack(RackType.Sample))
                {
                    descriptionL += "None";
                }
                else
                {
                    descriptionL += GetRack(RackType.Sample).Name;
                }
                return descriptionL;
            }
        }

        /// <summary>
        /// Indicates if any of the contained racks are in use by a method
        /// </summary>
        public bool IsUsed
        {
            get
            {
                if (_isUsed)
                {
                    return true;
                }
                // The tray counts as used if its own flag or either rack's flag is set.
                if ((null != SampleRack) && (SampleRack.IsUsed))
                {
                    return true;
                }
                if ((null != ReagentRack) && (ReagentRack.IsUsed))
                {
                    return true;
                }
                return false;
            }
            set { _isUsed = value; }
        }
        #endregion Event Properties

        /// <summary>
        /// Generic Getter/setter
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IRack GetRack(RackType type)
        {
            // Types other than Reagent and Sample throw here unless set earlier with SetRack.
            return _racks[type];
        }

        /// <summary>
        /// Generic getter/setter
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rack"></param>
        public void SetRack(RackType type, IRack rack)
        {
            // SetRack does no type check, unlike the constructor, so any rack can be placed in any
            // slot.
            _racks[type] = rack;
        }

        /// <summary>
        /// The reagent rack
        /// </summary>
        public IRack ReagentRack
        {
            get
            {
                return GetRack(RackType.Reagent);
            }
            set
            {
                SetRack(RackType.Reagent, value);
            }
        }

        /// <summary>
        /// The sample rack
        /// </summary>
        public IRack SampleRack
        {
            get
            {
                return GetRack(RackType.Sample);
            }
            set
            {
                SetRack(RackType.Sample, value);
            }
        }
 
        /// <summary>
        /// Returns a deep copy of the instance
        /// </summary>
        /// <returns></returns>
        public IRackTray Clone()
        {
            IRack reagentRackL = ReagentRack == null ? null : ReagentRack.Clone();
            IRack sampleRackL = SampleRack == null ? null : SampleRack.Clone();

            // IsUsed is set through the property; the combined value is the original's own flag
            // OR'd with its racks' flags, which _isUsed then overwrites with the original's own
            // flag.
            return new RackTray( Id, Name, reagentRackL, sampleRackL) {
                TrayPositionInHotel=TrayPositionInHotel,
                ManualName=ManualName,
                IsUsed=IsUsed,
                _isUsed=_isUsed,
                UsedUntilCycle= UsedUntilCycle,
            };
        }
    }
}
