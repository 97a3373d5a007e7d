namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// A tray that holds up to one reagent rack and one sample rack, kept at a position in the
    /// sample hotel.
    /// </summary>
    public interface IRackTray
    {
        /// <summary>
        /// Gets sample hotel position for the rack tray.
        /// </summary>
        int TrayPositionInHotel { get; set; }

        /// <summary>
        /// Gets the Id of the rack tray.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets or sets the name of the rack tray. The name is automaticlly created but it's possible to
        /// set it manually in the collection.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the automatically generated rack tray name has been changed.
        /// </summary>
        bool ManualName { get; set; }

        /// <summary>
        /// Gets string containing the name of the rack(es) on the rack.
        /// </summary>
        string RacksDescription { get; }

        /// <summary>
        /// Gets the reagent rack name.
        /// </summary>
        string ReagentRackDescription { get; }

        /// <summary>
        /// Gets the sample rack name.
        /// </summary>
        string SampleRackDescription { get; }

        /// <summary>
        /// Gets a flag if the position is used in a run.
        /// The flag is used to control which items that can be removed and modified in the UI.
        /// </summary>
        bool IsUsed { get; set; }

        /// <summary>
        /// Gets used untilCycle that tells when this tray may be removed from the list - e.g 10 would mean that
        /// un-used items can be removed after cycle 10.
        /// If the UsedUntilCycle is zero, the instance may be removed any time since
        /// none OR finished runs make uses of it. If it's greater than zero it can't be removed until runs that use it has
        /// completed the cycle in the run specified by the number.
        /// </summary>
        int UsedUntilCycle { get; }

        /// <summary>
        /// Returns the rack for the spesified rack type
        /// </summary>
        /// <param name="type">Type of rack.</param>
        /// <returns>The rack object.</returns>
        IRack GetRack(RackType type);

        /// <summary>
        /// Gets or sets reagent rack.
        /// </summary>
        IRack ReagentRack { get; set; }

        /// <summary>
        /// Gets or sets sample rack.
        /// </summary>
        IRack SampleRack { get; set; }

        /// <summary>
        /// Sets the rack for the specified rack type.
        /// </summary>
        /// <param name="type">Type of rack.</param>
        /// <param name="rack">Rack to be set.</param>
        void SetRack(RackType type, IRack rack);

        /// <summary>
        /// Returns a separate IRackTray instance. The copy has its own rack references, reached
        /// through GetRack, SetRack or the two rack properties.
        /// </summary>
        IRackTray Clone();
    }
}
