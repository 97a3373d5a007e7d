namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;

    /// <summary>
    /// Provides for constructing <see cref="Vial"/> objects.
    /// </summary>
    internal sealed class VialBuilder
    {
        public string VialName { get; }

        /// <summary>
        /// Null until set; Build falls back to the display descriptor.
        /// </summary>
        private VialDescriptor PhysicalDescritor { get; set; }

        private VialDescriptor DisplayDescritor { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VialBuilder"/> class, using the specified vial name.
        /// </summary>
        /// <param name="vialName">The name of the vial for which to enable building</param>
        /// <exception cref="ArgumentNullException"><paramref name="vialName"/> is a null reference</exception>
        public VialBuilder(string vialName)
        {
            VialName = vialName ?? throw new ArgumentNullException(nameof(vialName));
        }

        /// <summary>
        /// Defines that the specified descriptor should be used to construct the physical vial.
        /// </summary>
        /// <param name="descriptor">The vial descriptor of the physical vial</param>
        /// <returns>This (in order to support daisy chaining)</returns>
        /// <remarks>This is in almost all cases used when Uses 96-16x1PCR or 96-8x1PCR as vial type</remarks>
        public VialBuilder WithPhysicalDescriptor(VialDescriptor descriptor)
        {
            PhysicalDescritor = descriptor;
            return this;
        }
        
        /// <summary>
        /// Defines that the specified descriptor should be used to construct the displayed vial.
        /// </summary>
        /// <param name="descriptor">The vial descriptor of the displayed vial</param>
        /// <returns>This (in order to support daisy chaining)</returns>
        /// <remarks>This is in cases where custom vial type is defined as vial type</remarks>
        public VialBuilder WithDisplayDescriptor(VialDescriptor descriptor)
        {
            DisplayDescritor = descriptor;
            return this;
        }
        
        /// <summary>
        /// Build or old the <see cref="Vial"/> instance being built <em>(that depends on whether or not the underlying
        /// vial has been parsed from the input yet)</em>.
        /// </summary>
        /// <returns>The built vial with the current context</returns>
        public Vial Build()
        {
            // Each missing descriptor is filled from the other; when neither was set both stay
            // null.
            PhysicalDescritor = PhysicalDescritor ?? DisplayDescritor;
            DisplayDescritor = DisplayDescritor ?? PhysicalDescritor;
            // Build also writes the filled-in values back, so later calls see both descriptors
            // set.
            return new Vial(VialName, PhysicalDescritor, DisplayDescritor);
        }
    }
}
