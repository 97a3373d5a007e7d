/*
 * Represents one vial position: its name, centre coordinates and VialType are fixed, while the
 * volume, booking and state flags can be changed. Min, max and mix volumes are read through the
 * VialType rather than stored. The physical descriptor says where the instrument goes, and the
 * graphical one says where the vial is drawn. Clone rebuilds the geometry through a VialTypeMapper
 * while carrying the runtime state across.
 */
using System;
using System.Drawing;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
	public class Vial
	{
		public Vial(string name, int x, int y, VialType vialType)
		{
			if (vialType == null)
			{
				throw new ArgumentNullException("vialType");
			}
			this.Name = name;
			this.X = x;
			this.Y = y;
			this.VialType = vialType;
			// A cheap rectangle test that IsPointWithinVial runs before the type's own shape test.
			this.BoundingRectangle = vialType.GetCentiMillimeterRectangle(x, y);
			// Both descriptors start as one instance; the descriptor-based constructor replaces
			// them afterwards.
			this.PhysicalDescriptor = this.GraphicalDescriptor = new VialDescriptor(new Point(x, y), vialType);
			this.Group = null;
			VialContent = new EmptyPositioningVial();
		}

		public Vial(string name, int x, int y, VialType vialType, Rack associateWithRack) : this(name, x, y, vialType)
		{
			Rack = associateWithRack;
		}

		public Vial(string name, VialDescriptor descriptor) : this(name, descriptor, descriptor)
		{
		}

		/// <summary>
		/// The physical descriptor gives the position and type the instrument uses; the graphical
		/// one only says where and how the vial is drawn.
		/// </summary>
		public Vial(string name, VialDescriptor physicalDescriptor, VialDescriptor graphicalDescriptor)
			: this(name, physicalDescriptor.Center.X, physicalDescriptor.Center.Y, physicalDescriptor.VialType)
		{
			// These overwrite the descriptors built by the chained constructor, so the graphical
			// one can differ from the physical one.
			PhysicalDescriptor = physicalDescriptor;
			GraphicalDescriptor = graphicalDescriptor;
		}

		public string Name { get; private set; }
		public string NameInRack
		{
			get
			{
				// Without a rack the bare name is returned; on a reagent station rack, "A1"
				// becomes "SA1".
				if (Rack == null)
				{
					return this.Name;
				}
				return Rack.RackPositionId + this.Name;
			}
		}

		public int X { get; private set; }

		public int Y { get; private set; }

		public VialType VialType { get; private set; }

		public int Row { get; set; }

		public int Column { get; set; }

		public VialPosition Position => new VialPosition(Row, Column);

		public VialDescriptor PhysicalDescriptor { get; private set; }

		public VialDescriptor GraphicalDescriptor { get; private set; }

		public Point GraphicalCenter => GraphicalDescriptor.Center;

		public PositioningVial VialContent { get; set; }

		public int Volume { get; set; }

		public int MixVolume { get; set; }

		public int MaxVolume
		{
			get { return this.VialType.MaxVolume; }
		}

		public int MinVolume
		{
			get { return this.VialType.MinVolume; }
		}

		public Int32 MixMaxVolume
		{
			get { return this.VialType.MixMaxVolume; }
		}

		public int RemainingVolume
		{
			// Not clamped: with MaxVolume 1000 and Volume 1200 the result is -200.
			get { return this.MaxVolume - this.Volume; }
		}

		public bool IsBooked { get; set; }

		public bool IsLocked { get; set; }

		public bool IsFull { get; set; }

		public bool IsEmpty { get; set; }

		public bool IsDisabled { get; set; }

		/// <summary>
		/// Alias that reads and writes the same flag as IsDisabled.
		/// </summary>
		public bool IsExcluded { get => IsDisabled; set => IsDisabled = value; }

		public object Tag { get; set; }

		public int RowNumber
		{
			get
			{
				// Column parity selects the half: Row 3 in column 5 gives 3 + 24*1 = 27, and in
				// column 4 gives 3.
				return this.Row + 24 * (this.Column % 2);
			}
		}

		public Rectangle BoundingRectangle { get; private set; }

		public Rack Rack { get; private set; }

		public PositioningGroup Group { get; set; }

		public bool IsPointWithinVial(int x, int y)
		{
			if (!this.BoundingRectangle.Contains(x, y))
			{
				return false;
			}
			// The detailed test works relative to the vial centre.
			return this.VialType.IsPointWithinVial(this.X, this.Y, x, y);
		}

		/// <summary>
		/// Resets runtime state only; name, geometry, type, rack and row/column stay.
		/// </summary>
		public void Clear()
		{
			this.Volume = 0;
			this.MixVolume = 0;
			this.IsBooked = false;
			this.IsLocked = false;
			this.IsFull = false;
			this.IsEmpty = false;
			this.IsDisabled = false;
			this.VialContent = new EmptyPositioningVial();
			this.Group = null;
			this.Tag = null;
		}

		/// <summary>
		/// A null rack keeps the current one; VialContent, Tag and Group are shared references, not
		/// copies.
		/// </summary>
		internal Vial Clone(VialTypeMapper mapper, Rack remapToRack)
		{
			if (remapToRack == null)
			{
				remapToRack = Rack;
			}
			// The descriptors are cloned through the caller's mapper, which Vials.Clone shares
			// across every vial of one copy.
			return new Vial(this.Name, PhysicalDescriptor.Clone(mapper), GraphicalDescriptor.Clone(mapper))
						{
				Rack = remapToRack,
				VialContent = VialContent,
				Volume = Volume,
				MixVolume = MixVolume,
				IsBooked = IsBooked,
				IsDisabled = IsDisabled,
				IsEmpty = IsEmpty,
				IsLocked = IsLocked,
				IsFull = IsFull,
				Tag = Tag,
				Group = Group,
				Row = Row,
				Column = Column
			};
		}

		public override string ToString()
		{
			return this.NameInRack;
		}

	}
}
