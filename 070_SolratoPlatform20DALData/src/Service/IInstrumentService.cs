using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// This service to support instruments.
    /// It is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    public interface IInstrumentService : IDisposable
    {
        /// <summary>
        /// Gets a list of instruments by a given id.
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        /// <returns>A list of instruments.</returns>
        IEnumerable<Instrument> GetInstrumentList(int instrumentId);

        /// <summary>
        /// Adds an instrument to this session. Like the other Add methods, nothing is written until
        /// Save is called.
        /// </summary>
        void Add(Instrument instrument);

        /// <summary>
        /// Gets the ifc with the given manufacture code.
        /// </summary>
        /// <param name="manufactureCode">Ifc manufacture code.</param>
        /// <returns>The ifc containing the given manufacture code; Otherwise null.</returns>
        Ifc GetIfcAndSpotsByManufactureCode(string manufactureCode);

        /// <summary>
        /// Adds a IFC.
        /// </summary>
        /// <param name="ifc">The IFC to be added.</param>
        void Add(Ifc ifc);

        /// <summary>
        /// Checks if the given ifcId is already in the database for another instrument.
        /// </summary>
        /// <param name="instrumentId">Id for the parent instrument.</param>
        /// <param name="manufactureCode">Manufacturer Code used to identify the Ifc.</param>
        /// <returns>True If ifc is used for another instrument.</returns>
        bool IsIfcUsedInOtherInstrument(int instrumentId, string manufactureCode);

        /// <summary>
        /// Check if the given ifc id is used in the database.
        /// </summary>
        /// <param name="manufactureCode">the mfg code for the IFC</param>
        /// <returns>True if the IFC us used in the database.</returns>
        bool IsIfcExistingInDatabase(string manufactureCode);

        /// <summary>
        /// Gets the chip with the given chipId.
        /// </summary>
        /// <param name="chipId">The id of the chip.</param>
        /// <returns>The corresponding chip.</returns>
        Chip GetLatestChipChipSpotsAndSpots(Guid chipId);

        /// <summary>
        /// Reloads the provided instrument from database and populates the navigation properties.
        /// This is used to see changes made by the server.
        /// </summary>
        /// <param name="instrument">The instrument to reload from database.</param>
        void RefreshInstrument(Instrument instrument);

        /// <summary>
        /// Adds a Chip.
        /// </summary>
        /// <param name="chip">The Chip to be added.</param>
        void Add(Chip chip);

        /// <summary>
        /// Removes a Chip.
        /// </summary>
        /// <param name="chip">The Chip to be removed.</param>
        void Remove(Chip chip);

        /// <summary>
        /// Checks if a chip is connected to any instrument.
        /// </summary>
        /// <param name="chipId">The id of the chip that should be checked.</param>
        /// <returns>True/False.</returns>
        bool IsChipConnectedToAnyInstrument(Guid chipId);

        /// <summary>
        /// Saves all changes made during this session.
        /// </summary>
        void Save();
    }
}
