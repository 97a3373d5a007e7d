using Solrato.Platform20.Common.Positioning.RackPositions.RackExceptions;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public partial class Rack : ICloneable
    {
        private readonly Vials _vials;

        private NeedleToVialsLookupCache _needleToVialsLookupCache;
        private int _rackPosition;

        /// <summary>
        /// Name of the rack as read from the system definition or user configuration.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filename of rack definition without extension.
        /// </summary>
        public string FileNameWithoutExtension
        {
            get { return RackDefinition.FileNameWithoutExtension; }
        }
        
        /// <summary>
        /// Filename of rack definition with extension.
        /// </summary>
        public string FileName
        {
            get { return RackDefinition.FileName; }
        }

        /// <summary>
        /// Type of the rack as defined in the rack definition file.
        /// </summary>
        public RackType RackType 
        { 
            get { return RackDefinition.RackType; }
        }
        
        /// <summary>
        /// Rack Id defined by the user at installation time
        /// </summary>
        public string UserDefinedId { get; set; }

        /// <summary>
        /// Rack vials grid build at instantiation from the rack definition.
        /// </summary>
        public VialsGrid Grid { get; private set; }

        /// <summary>
        /// Rack position for microtiterplates and 24-vialracks.
        /// This value is only used when instrument identifies the rack 
        /// through the barcode reader.
        /// </summary>
        public int RackPosition
        {
            get
            {
                return _rackPosition;
            }
            set
            {
                // Assigning the current value returns early, so even a reagent station may be set
                // to its existing value without throwing.
                if (value == _rackPosition)
                {
                    return;
                }

                if (RackType == RackType.ReagentStation)
                {
                    throw new ArgumentException("RackPosition property cannot be used for reagent station");
                }

                // Positions 1..9 map to an id "R1".."R9"; 0 clears the id, so vial names are then
                // used without a prefix.
                if ((value < 0) || (value > 9))
                {
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid rack positon: {0}", value));
                }

                _rackPosition = value;
                RackPositionId = (value == 0) ? string.Empty : string.Format(System.Globalization.CultureInfo.InvariantCulture, "R{0}", value);
            }
        }

        /// <summary>
        /// Actual RackPosition. Can be different from the RackPosition property)
        /// </summary>
        public string RackPositionId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Is used to determine if we are using a rack with mixing function.
        /// </summary>
        public bool IsMixSupported
        {
            get { return RackDefinition.IsMixSupported; }
        }

        /// <summary>
        /// Contains vials as defined by the rack definition file.
        /// This list is never modified throughout the lifecycle of a rack.
        /// </summary>
        public Vials Vials
        {
            get { return _vials; }
        }

        /// <summary>
        /// The vials positions are given by: those listed in the definition's [RackPos] section,
        /// or all vials.
        /// </summary>
        public IReadOnlyList<Vial> PositioningDefiningVials { get; }

        /// <summary>
        /// Provides access to vial data associated with the current rack.
        /// </summary>
        public RackDefinition RackDefinition { get; private set; }

        /// <summary>
        /// Clone function
        /// </summary>
        /// <param name="sourceRack"></param>
        public Rack(Rack sourceRack)
        {
            if (sourceRack == null)
            {
                throw new ArgumentNullException("sourceRack");
            }

            RackDefinition = sourceRack.RackDefinition;
            Name = sourceRack.Name;
            _rackPosition = sourceRack._rackPosition;
            RackPositionId = sourceRack.RackPositionId;
            // Vials are cloned with this rack as their owner, and the grid is rebuilt over the
            // cloned vials, so the copy never points back into the source rack. The lookup cache
            // is not copied and is rebuilt on demand.
            _vials = sourceRack._vials.Clone(this);
            PositioningDefiningVials = RackDefinition.PositioningDefiningVialsIn(_vials);
            Grid = (sourceRack.Grid != null) ? sourceRack.Grid.Clone(Vials) : null;
            UserDefinedId = sourceRack.UserDefinedId;
        }

        /// <summary>
        /// Constructor.
        /// Creates a rack instance from the rack definition data file.
        /// </summary>
        /// <param name="rackDefinition">Rack definition object which basically contains all the information from the rack definition file.</param>
        public Rack(RackDefinition rackDefinition)
        {
            if (rackDefinition == null)
            {
                throw new ArgumentNullException("rackDefinition");
            }

            RackDefinition = rackDefinition;
            Name = rackDefinition.Name;
            RackPositionId = rackDefinition.RackPositionId;
            _vials = rackDefinition.VialDefinitionsForRack(this);
            PositioningDefiningVials = rackDefinition.PositioningDefiningVialsIn(_vials);
            Grid = rackDefinition.VialGridFor(Vials);
        }

        /// <summary>
        /// Strips a leading rack position id, compared case-insensitively, so "R3A1" and "A1" find
        /// the same vial on rack R3.
        /// </summary>
        internal string PruneVialName(string vialName)
        {
            var nameToPrune = RackPositionId;
            if (vialName.StartsWith(nameToPrune, StringComparison.OrdinalIgnoreCase))
            {
                return vialName.Substring(nameToPrune.Length);
            }
            return vialName;
        }

        /// <summary>
        /// Returns whether or not a collection of Vial objects are affected by the given collection of needles scanning the given rack/vial name.
        /// The affected Vials are returned in the order the needles are placed, starting at the vial with the given name.
        /// </summary>
        /// <param name="vialName">Vial location being scanned.</param>
        /// <param name="needles">Needle collection being used. Determines spacing of needles.</param>
        /// <param name="returnedVials">Returned collection of affected vials.</param>
        /// <returns>True the vials are all affected by the needles at the specified position. False otherwise.</returns>
        public bool TryGetVialsAffectedByNeedles(string vialName, MultiNeedle needles, out Vial[] returnedVials)
        {
            if (needles == null)
            {
                throw new ArgumentNullException("needles");
            }

            // The starting vial is looked up before the cache, so an unknown name returns false
            // without creating or touching the cache.
            Vial affectedVial;
            if (!TryGetVial(vialName, out affectedVial))
            {
                returnedVials = null;
                return false;
            }

            // Before actually spending the CPU cycles to math it out, has been checked for with these needles before.
            if (_needleToVialsLookupCache != null)
            {
                if (_needleToVialsLookupCache.TryGetCachedVialsAffectedByNeedles(vialName, needles, out returnedVials))
                {
                    // The cache also stores failures, as a null array, so a known miss returns
                    // false without rescanning.
                    return returnedVials != null;
                }
            }
            else
            {
                _needleToVialsLookupCache = new NeedleToVialsLookupCache();
            }
            // The needles are assumed to sit in a row along X, NeedleSpacing apart; Y stays at the
            // first vial's Y. Example: with 3 needles, spacing 9, starting at X 0, the points
            // checked are X 9 and 18.
            returnedVials = new Vial[needles.NumberOfNeedles];
            var point = new Point(affectedVial.X, affectedVial.Y);
            returnedVials[0] = affectedVial;
            for (int i = 1; i < needles.NumberOfNeedles; i++)
            {
                point.X += needles.NeedleSpacing;
                bool foundVial = false;
                // The first vial containing the point wins, so overlapping vial areas resolve by
                // order in the vial list.
                foreach (var vial in _vials)
                {
                    if (vial.IsPointWithinVial(point.X, point.Y))
                    {
                        returnedVials[i] = vial;
                        foundVial = true;
                        break;
                    }
                }

                // One needle without a vial fails the whole lookup, and the partly filled array is
                // still left in returnedVials.
                if (!foundVial)
                {
                    //didn't find one for the needle
                    _needleToVialsLookupCache.AddCachedFailure(vialName, needles);
                    return false;
                }
            }

            // send back a clone - this is just a safer implementation as any subsequent manipulation
            // of the vial array will not also be reflected in the cache.
            _needleToVialsLookupCache.AddCachedHit(vialName, needles, returnedVials.Clone() as Vial[]);
            return true;
        }

        /// <summary>
        /// Tries to retrieve a vial object from the rack given the name of the vial.
        /// </summary>
        /// <param name="name">Name of the vial</param>
        /// <param name="returnedVial">The returned vial object.</param>
        /// <returns>True if the operation succeds.</returns>
        public bool TryGetVial(string name, out Vial returnedVial)
        {
            return _vials.TryGetVial(PruneVialName(name), out returnedVial);
        }

        public Vial GetVial(string name)
        {
            Vial vial;
            if (TryGetVial(name, out vial))
            {
                return vial;
            }
            throw new VialNotFoundException(name);
        }

        /// <summary>
        /// Finds the vial within the rack object by providing the name of the running vial.
        /// </summary>
        /// <param name="name">Name of the vial.</param>
        /// <returns>True if the vial is found.</returns>
        public bool IsVialPresent(string name)
        {
            name = PruneVialName(name);
            return _vials.IsVialPresent(name);
        }

        /// <summary>
        /// Used for checking for any vial whether booked
        /// </summary>
        /// <returns>true there are booked vials</returns>
        public bool ContainsAnyBookedVials()
        {
            return _vials.ContainsAnyBookedVials();
        }

        /// <summary>
        /// Returns a deep copy of the current instance.
        /// </summary>        
        /// <returns>Copy of the current instance.</returns>
        public Rack Clone()
        {
            return new Rack(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
