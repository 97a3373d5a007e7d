/*
 * An ordered vial list with a lazily built, case-insensitive name lookup that every Add, AddRange
 * and Refresh discards. It records the single rack its vials belong to and switches permanently to
 * multi-rack mode once a vial from a second rack is added. In that mode lookup keys become
 * NameInRack and rack prefixes are no longer pruned. MakeReadOnly blocks further additions, but
 * the vials themselves remain mutable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions.RackExceptions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
	public class Vials : IEnumerable<Vial>, IVialCollection
	{
		private List<Vial> _vials = new List<Vial>();
		/// <summary>
		/// Null means it must be rebuilt before the next lookup.
		/// </summary>
		private Dictionary<String, Vial> _vialLookupTable;
		private Rack _rack;
		private bool _vialsFromMultipleRacks;

		public Vials()
		{
		}

		internal Vials(Rack usedInRack) : this()
		{
			_rack = usedInRack;
		}

		/// <summary>
		/// Strips this rack's prefix case-insensitively: with prefix "S", "sA1" becomes "A1", while
		/// "A1" is left alone.
		/// </summary>
		internal string PruneVialName(string vialName)
		{
			if (_rack == null)
			{
				return vialName;
			}
			if (_vialsFromMultipleRacks)
			{
				return vialName;
			}
			string rackPrefix = _rack.RackPositionId;
			if (vialName.StartsWith(rackPrefix, StringComparison.OrdinalIgnoreCase))
			{
				return vialName.Substring(rackPrefix.Length);
			}
			return vialName;
		}

		public int Count
		{
			get { return _vials.Count; }
		}

		public void MakeReadOnly()
		{
			IsReadOnly = true;
		}

		private void CheckReadOnly()
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException("Vials have been locked");
			}
		}

		public bool IsReadOnly { get; private set; }

		public bool IsMultipleRackCollection
		{
			get { return _vialsFromMultipleRacks; }
		}

		public Vial this[int index]
		{
			get { return _vials[index]; }
		}

		private void UpdateRackStateAfterAdd(Vial newVial)
		{
			// Any addition invalidates the cached lookup.
			_vialLookupTable = null;
			if (_vialsFromMultipleRacks)
			{
				//Nothing to do
				return;
			}
			// Vials without a rack change nothing; the first rack seen becomes the list's rack,
			// and a different non-null rack sets multi-rack mode.
			if (_rack != newVial.Rack)
			{
				if (_rack == null)
				{
					//Nothing previously, our rack is now the only one
					_rack = newVial.Rack;
				}
				else if (newVial.Rack != null)
				{
					//Vial positions from two or more racks are added
					_vialsFromMultipleRacks = true;
				}
			}
		}

		public void Add(Vial vial)
		{
			CheckReadOnly();
			_vials.Add(vial);
			UpdateRackStateAfterAdd(vial);
		}

		public void AddRange(IEnumerable<Vial> vials)
		{
			if (vials == null)
			{
				throw new ArgumentNullException("vials");
			}
			CheckReadOnly();
			// Materialised once, so a lazy sequence is enumerated only one time.
			Vial[] vialArray = vials.ToArray();
			_vials.AddRange(vialArray);
			foreach (Vial vial in vialArray)
			{
				UpdateRackStateAfterAdd(vial);
			}
		}

        		private Dictionary<String, Vial> CreateVialLookupTable()
		{
			// Keys ignore case, and a later vial with the same key overwrites an earlier one.
			Dictionary<String, Vial> vialLookupTable = new Dictionary<String, Vial>(StringComparer.OrdinalIgnoreCase);
			foreach (Vial vial in this)
			{
				//Add all vials holding the rack position name prefix as 
				if (_vialsFromMultipleRacks)
				{
					// Prefixed keys keep equal names from different racks apart.
					vialLookupTable[vial.NameInRack] = vial;
				}
				else
				{
					vialLookupTable[vial.Name] = vial;
				}
			}
			return vialLookupTable;
		}

		/// <summary>
		/// Call this method when any vial name has been changed, e.g. from main program start to vial booking is finished
		/// </summary>
		public void Refresh()
		{
			_vialLookupTable = null;
		}

		public bool TryGetVial(string name, out Vial returnedVial)
		{
			// Pruning runs first, so in single-rack mode both "SA1" and "A1" find the vial named
			// A1.
			name = PruneVialName(name);
			if (_vialLookupTable == null)
			{
				_vialLookupTable = CreateVialLookupTable();
			}
			return _vialLookupTable.TryGetValue(name, out returnedVial);
		}

		public Vial GetVial(string name)
		{
			Vial foundVial;
			if (TryGetVial(name, out foundVial))
			{
				return foundVial;
			}
			throw new VialNotFoundException(name);
		}

		public bool IsVialPresent(string name)
		{
			Vial foundVial;
			return TryGetVial(name, out foundVial);
		}

		public bool ContainsAnyBookedVials()
		{
			return _vials.Any(v => v.IsBooked);
		}

		internal Vials Clone(Rack associateWithRack)
		{
			// One mapper serves the whole copy; the new list starts with no lookup table, so it
			// builds its own on first use.
			Vials clone = new Vials();
			VialTypeMapper mapper = new VialTypeMapper();
			foreach (Vial vial in _vials)
			{
				clone._vials.Add(vial.Clone(mapper, associateWithRack));
			}
			// A copy of a locked list is also locked.
			clone.IsReadOnly = IsReadOnly;
			clone._rack = associateWithRack ?? _rack;
			clone._vialsFromMultipleRacks = _vialsFromMultipleRacks;
			return clone;
		}

		public Vials Clone()
		{
			return Clone(null);
		}

		public IEnumerator<Vial> GetEnumerator()
		{
			return _vials.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
	}
}
