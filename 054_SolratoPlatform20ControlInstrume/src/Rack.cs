namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Control.Interfaces;

    /// <summary>
    /// Represents tray rack
    /// </summary>
    public class Rack : IRack, IEquatable<IRack>
    {
        /// <summary>
        /// Default construtor
        /// </summary>
        public Rack()
        { }

        /// <summary>
        /// Constructs from full path to file
        /// </summary>
        /// <param name="filePath"></param>
        public Rack(string filePath)
        {
            // Parsing errors from the rack definition file reach the caller; there is no fallback.
            TrayRack = new Solrato.Platform20.Common.Positioning.RackPositions.Rack(RackDefinitionParser.FromFile(filePath));
        }

        /// <summary>
        /// Constructs from definition
        /// </summary>
        /// <param name="rackDefinition"></param>
        public Rack(RackDefinition rackDefinition)
        {
            TrayRack = new Solrato.Platform20.Common.Positioning.RackPositions.Rack(rackDefinition);
        }

        /// <summary>
        /// Private constructor - used in Clone interface
        /// </summary>
        /// <param name="trayRack"></param>
        private Rack(Solrato.Platform20.Common.Positioning.RackPositions.Rack trayRack)
        {
            TrayRack = trayRack;
        }

        /// <summary>
        /// The rack
        /// </summary>
        public Solrato.Platform20.Common.Positioning.RackPositions.Rack TrayRack { get; private set; }

        /// <summary>
        /// Name of a RackPositions instance
        /// </summary>
        public String Name 
        {
            get
            {
                if (null == TrayRack)
                {
                    // With no tray rack the name is "None", which also drives equality and
                    // hashing.
                    return "None";
                }
                return TrayRack.Name;
            }
        }

        /// <summary>
        /// Type of rack positions instance
        /// </summary>
        public Solrato.Platform20.Control.Interfaces.RackType Type
        {
            get
            {
                if (null == TrayRack)
                {
                    return Solrato.Platform20.Control.Interfaces.RackType.Empty;
                }

                switch (TrayRack.RackType)
                {
                    case Solrato.Platform20.Common.Positioning.RackPositions.RackType.SampleAndReagent:
                        return Solrato.Platform20.Control.Interfaces.RackType.Sample;
                    case Solrato.Platform20.Common.Positioning.RackPositions.RackType.Reagent:
                    // Both reagent kinds map to the single Reagent type of the interface.
                    case Solrato.Platform20.Common.Positioning.RackPositions.RackType.ReagentStation:
                        return Solrato.Platform20.Control.Interfaces.RackType.Reagent;
                    case Solrato.Platform20.Common.Positioning.RackPositions.RackType.Sample:
                        return Solrato.Platform20.Control.Interfaces.RackType.Sample;
                    default:    
                        return Solrato.Platform20.Control.Interfaces.RackType.Empty;
                }
            }
        }

        /// <summary>
        /// Get and set user defined id
        /// </summary>
        public String UserDefinedId { get; set; }

        /// <summary>
        /// Filename or empty if not defined
        /// </summary>
        public String FileNameWithoutExtension
        {
            get
            {
                if (null == TrayRack)
                {
                    return "";
                }

                return TrayRack.FileNameWithoutExtension; 
            }
        }

        /// <summary>
        /// Filename or empty if not defined
        /// </summary>
        public String FileName
        {
            get
            {
                if (null == TrayRack)
                {
                    return "";
                }

                return TrayRack.FileName;
            }
        }

        /// <summary>
        /// Number of positions in the rack
        /// </summary>
        public int PositionCount
        {
            get
            {
                if (null != TrayRack)
                {
                    return TrayRack.PositionCount;
                }

                return 0;
            }
        }

        /// <summary>
        /// Number of positions with vials in the rack
        /// </summary>
        public int VialCount
        {
            get
            { 
                if (null != TrayRack)
                {
                    return TrayRack.Vials.Count;
                }

                return 0; 
            }
        }

        /// <summary>
        /// True when used by MethodRun
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// Deep copy
        /// </summary>
        /// <returns></returns>
        public IRack Clone()
        {
            // The private constructor takes the cloned tray rack directly; UserDefinedId and
            // IsUsed are copied by value.
            return new Solrato.Platform20.Control.InstrumentManagement.Rack(
                null == TrayRack ? null : TrayRack.Clone() ){UserDefinedId=UserDefinedId, IsUsed=IsUsed};
        }

        /// <summary>
        /// Return rack name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Compares by rack name
        /// </summary>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                // A null object never equals an instance, so this returns false.
                return base.Equals(obj);
            }
            IRack otherL = obj as IRack;
            return (otherL != null) && Equals(otherL);
        }

        /// <summary>
        /// Compares by rack name, ignoring case
        /// </summary>
        /// <returns></returns>
        public bool Equals(IRack other)
        {
            if (null == other)
            {
                return false;
            }

            // Equality depends only on the name, case-insensitive, so two empty racks ("None") are
            // equal.
            if (Name.Equals(other.Name, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// To cooperate with Equals method
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Upper-invariant hashing keeps the hash consistent with the case-insensitive Equals.
            return Name.ToUpperInvariant().GetHashCode();
        }
    }
}
