/*
 * Holds a fixed number of rack slots for one tray and resolves qualified vial names to vials. Each
 * Rack stores its 1-based slot in RackPosition, with 0 meaning unplaced. The indexer setter and
 * the sequence constructor both refuse a rack whose RackPosition is already non-zero, and they set
 * or clear that field as racks enter or leave slots. Vial lookups parse an optional tray and rack
 * prefix, choose the rack through the 1-based RackAtPosition view, and hand the remaining name to
 * that rack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.Positioning.RackPositions.RackExceptions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
	public class RackTray : IEnumerable<Rack>, IVialCollection
	{
		/// <summary>
		/// 1-based view over the same slot array: position n maps to index n-1 after a range check.
		/// </summary>
		public class RackPositions
		{
			private readonly RackTray _rackTray;

			internal RackPositions(RackTray rackTray)
			{
				_rackTray = rackTray;
			}

			/// <summary>
			/// Racks are numbered from 1
			/// </summary>
			/// <param name="rackPosition">Rack number (1 - RackTray.Count)</param>
			/// <returns>Rack number requested</returns>
			public Rack this[int rackPosition]
			{
				get
				{
					if (rackPosition < 1 || rackPosition > _rackTray.Count)
					{
						throw new ArgumentOutOfRangeException("rackPosition", "1 >= " + rackPosition.ToString(CultureInfo.InvariantCulture) + " <= " + _rackTray.Count.ToString(CultureInfo.InvariantCulture));
					}
					return _rackTray[rackPosition - 1];
				}
				set
				{
					if (rackPosition < 1 || rackPosition > _rackTray.Count)
					{
						throw new ArgumentOutOfRangeException("rackPosition");
					}
					_rackTray[rackPosition - 1] = value;
				}
			}

			/// <summary>
			/// Number of racks
			/// </summary>
			public int NumberOfPlates
			{
				get { return _rackTray == null ? 0 : _rackTray.Count; }
			}

		}

		private readonly Rack[] _racks;

		private int _trayPositionInHotel;
		private readonly RackPositions _rackAtPosition;

		public int TrayPositionInHotel
		{
			get { return _trayPositionInHotel; }
			set
			{
				// 0 to 100 inclusive; a parsed name with no tray prefix also yields 0 and is
				// matched by any tray.
				if (value < 0 || value > 100)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid tray position: {0}", value));
				}
				_trayPositionInHotel = value;
			}
		}

		public int Count
		{
			// Slot count, including empty slots.
			get { return _racks.Count(); }
		}

		public RackPositions RackAtPosition
		{
			get { return _rackAtPosition; }
		}
		
		/// <summary>
		/// Racks are numbered from 0
		/// </summary>
		/// <param name="index">Rack number (0 - RackTray.Count)</param>
		/// <returns>Rack at index</returns>
		public Rack this[int index]
		{
			get
			{
				return _racks[index];
			}
			set
			{
				// Reassigning the same rack is a no-op, which avoids failing the in-use check
				// against itself.
				if (_racks[index] == value)
				{
					return;
				}
				Rack oldRack = _racks[index];
				if (oldRack != null)
				{
					oldRack.RackPosition = 0;
				}
				if (value != null)
				{
					if (value.RackPosition != 0)
					{
						throw new RackAlreadyInUseException(string.Format(CultureInfo.InvariantCulture, "Rack \"{0}\" is already used", value.FileNameWithoutExtension));
					}
					// Slots are 0-based but RackPosition is 1-based: index 2 stores RackPosition
					// 3.
					value.RackPosition = index + 1;
				}

				_racks[index] = value;
			}
		}

		private RackTray()
		{
			_rackAtPosition = new RackPositions(this);
		}

		/// <summary>
		/// Create a copy of current RackTray
		/// </summary>
		public RackTray(RackTray cloneFrom) : this(cloneFrom.Count)
		{
			TrayPositionInHotel = cloneFrom.TrayPositionInHotel;
			for (int i = 0; i < cloneFrom._racks.Length; i++)
			{
				Rack cloneMe = cloneFrom._racks[i];
				cloneMe = cloneMe == null ? null : cloneMe.Clone();
				_racks[i] = cloneMe;
			}
		}

		/// <summary>
		/// Create a RackTray with "empty" racks that can be set to index later using the indexer
		/// </summary>
		public RackTray(Int32 maxRacksInTray) : this()
		{
			// All slots start empty (null).
			_racks = new Rack[maxRacksInTray];
		}

		/// <summary>
		/// Creage a RackTray using already instanciated racks
		/// </summary>
		public RackTray(IEnumerable<Rack> racks) : this()
		{
			// The first pass rejects racks already placed elsewhere. The second pass assigns
			// positions and catches the same rack object listed twice: for [A, B, A], A gets 1 and
			// B gets 2, and at index 2 A already has 1, so failureIndex is 0 and index is 2.
			Rack[] rackArray = racks.ToArray();
			int index = 0;
			foreach (Rack rackUsedAtIndex in rackArray)
			{
				if (rackUsedAtIndex != null && rackUsedAtIndex.RackPosition != 0)
				{
					throw new RackAlreadyInUseException(string.Format(CultureInfo.InvariantCulture, "Rack index {0} is in use", index));
				}
				index++;
			}
			index = 0;
			bool failure = false;
			int failureIndex = 0;
			foreach (Rack rackUsedAtIndex in rackArray)
			{
				if (rackUsedAtIndex != null && rackUsedAtIndex.RackPosition != 0)
				{
					failureIndex = rackUsedAtIndex.RackPosition - 1;
					failure = true;
					break;
				}
				if (rackUsedAtIndex != null)
				{
					rackUsedAtIndex.RackPosition = index + 1;
				}
				index++;
			}
			// On a duplicate, every rack's position is reset to 0 before throwing, so none stays
			// marked as placed.
			if (failure)
			{
				foreach (Rack rackUsedAtIndex in rackArray)
				{
					if (rackUsedAtIndex != null)
					{
						rackUsedAtIndex.RackPosition = 0;
					}
				}
				throw new RackAlreadyInUseException(string.Format(CultureInfo.InvariantCulture, "Same rack is used at index {0} and {1}", failureIndex, index));
			}
			// The materialised array becomes the slot storage, with nulls kept as empty slots.
			_racks = rackArray;
		}

		/// <summary>
		/// An optional P or T tray number is allowed only before an R rack number, and the rest up
		/// to whitespace is the vial name: "T2R3A1" gives tray 2, rack 3, vial "A1"; "R1B5" gives
		/// tray 0, rack 1, "B5"; "A1" gives 0, 0, "A1".
		/// </summary>
		private static readonly Regex PositionNameRegex = new Regex("^\\s*(?:(?:[PpTt](\\d+))?(?:[Rr](\\d+)))?(\\S+)\\s*$", RegexOptions.Singleline | RegexOptions.Compiled);

		private bool TryGetRackFromVialName(string name, out Rack rack, out string vialName)
		{
			rack = null;
			int trayPosition;
			int rackPosition;
			if (!TryParsePositionName(name, out trayPosition, out rackPosition, out vialName))
			{
				return false;
			}
			if (trayPosition != 0 && trayPosition != _trayPositionInHotel)
			{
				return false;
			}
			// A name without an R prefix yields rack 0 and is rejected, so lookups in a tray
			// always need the rack number.
			if (rackPosition < 1 || rackPosition > Count)
			{
				return false;
			}
			rack = _rackAtPosition[rackPosition];
			if (rack == null)
			{
				return false;
			}
			return true;
		}

		public static bool TryParsePositionName(string positionName, out int trayPosition, out int rackPosition, out string vialName)
		{
			Match result = PositionNameRegex.Match(positionName);
			Group group = result.Groups[1];
			// Group 1 is only digits, so Parse cannot hit a format error, though a digit run
			// beyond Int32 range throws OverflowException.
			trayPosition = group.Success ? Int32.Parse(group.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo) : 0;
			group = result.Groups[2];
			rackPosition = group.Success ? Int32.Parse(group.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo) : 0;
			group = result.Groups[3];
			vialName = group.Success ? group.Value : "";
			// Success depends only on the vial-name group; an empty string or a name with inner
			// whitespace fails to match.
			return group.Success;
		}
		
		public bool TryGetVial(string name, out Vial returnedVial)
		{
			returnedVial = null;
			string vialName;
			Rack rack;
			if (!TryGetRackFromVialName(name, out rack, out vialName)) {
				return false;
			}
			return rack.TryGetVial(vialName, out returnedVial);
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

		/// <summary>
		/// Empty slots are skipped before asking each rack.
		/// </summary>
		public bool ContainsAnyBookedVials()
		{
			return _racks.Where(rack => rack != null).Any(rack => rack.ContainsAnyBookedVials());
		}

		public bool TryGetVialsAffectedByNeedles(string vialName, MultiNeedle needles, out Vial[] returnedVials)
		{
			returnedVials = null;
			string vialNameWithoutRack;
			Rack rack;
			if (!TryGetRackFromVialName(vialName, out rack, out vialNameWithoutRack))
			{
				return false;
			}
			return rack.TryGetVialsAffectedByNeedles(vialName, needles, out returnedVials);
		}

		public virtual RackTray Clone()
		{
			return new RackTray(this);
		}

		public IEnumerator<Rack> GetEnumerator()
		{
			// Enumerates every slot in order, including null entries for empty slots.
			return _racks.Cast<Rack>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
