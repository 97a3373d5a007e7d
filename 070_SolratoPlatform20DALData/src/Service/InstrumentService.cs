using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Provides service methods for Instrument.
    /// </summary>
    public class InstrumentService : IInstrumentService, System.IDisposable
    {
        /// <summary>
        /// Owned by this service and disposed with it, also when passed in through the protected
        /// constructor.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Construct the Instrument service 
        /// </summary>
        /// <param name="connectionString">connectionString</param>
        public InstrumentService(string connectionString)
        {
            _context = new DatabaseContext(connectionString);
        }

        /// <summary>
        /// Construct the Instrument service 
        /// </summary>
        /// <param name="context">context</param>
        protected InstrumentService(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">Bool indicating disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Called with false only from a finalizer, where the context may already be finalized,
            // so it is left alone.
            if (!disposing)
            {
                return;
            }

            if (_context == null)
            {
                return;
            }

            _context.Dispose();
            // Clearing the field makes a second Dispose call a no-op; any later query then throws
            // a null reference.
            _context = null;
        }

        /// <summary>
        /// Get the Instrument
        /// </summary>
        /// <param name="instrumentId">Instrumet Id</param>
        /// <returns>Instrument list</returns>
        public IEnumerable<Entity.Models.Instrument> GetInstrumentList(int instrumentId)
        {
			// The query is deferred and runs against the context each time it is enumerated, so it
			// must be enumerated before this service is disposed.
			return _context.Instruments.Where(i => i.InstrumentId == instrumentId); 
        }

        /// <summary>
        /// Adds a new <see cref="Instrument"/>
        /// </summary>
        /// <param name="instrument"><see cref="Instrument"/></param>
        public void Add(Entity.Models.Instrument instrument)
        {
            _context.Instruments.Add(instrument);
        }

        /// <summary>
        /// Get IFC and spots by manufacture code
        /// </summary>
        /// <param name="manufactureCode">manufacture code</param>
        /// <returns>IFC and spots</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "spots", Justification = "Required to be in context")]
        public Ifc GetIfcAndSpotsByManufactureCode(string manufactureCode)
        {
            // Returns null when no Ifc has this manufacture code; the query for spots then returns
            // an empty list.
            var spots = _context.Spots.Where(x => x.Ifc.ManufactureCode == manufactureCode).ToList();

            return _context.Ifcs.FirstOrDefault(x => x.ManufactureCode == manufactureCode);
        }

		/// <summary>
		/// Adds a new <see cref="Ifc"/>
		/// </summary>
		/// <param name="ifc"><see cref="Ifc"/></param>
        public void Add(Ifc ifc)
        {
            _context.Ifcs.Add(ifc);
        }

        /// <summary>
        /// Check if ifc is used in other instrument
        /// </summary>
        /// <param name="instrumentId">Instrument id</param>
        /// <param name="manufactureCode">manufacture code</param>
        /// <returns>True if IFC is used in other instrument</returns>
        public bool IsIfcUsedInOtherInstrument(int instrumentId, string manufactureCode)
        {

            // Only the single instrument with the highest Version among the others is checked, so
            // an older instrument using the same Ifc does not make this true.
            return _context.Instruments
                            .Where(x => x.InstrumentId != instrumentId)
                            .OrderByDescending(x => x.Version)
                            .Take(1)
                            .Any(i => i.Ifc.ManufactureCode == manufactureCode);
        }

        /// <summary>
        /// Check if ifc is existing in database
        /// </summary>
        /// <param name="manufactureCode">manufacture code</param>
        /// <returns>True if IFC is existing in database</returns>
        public bool IsIfcExistingInDatabase(string manufactureCode)
        {
            return _context.Ifcs.Any(ifc => ifc.ManufactureCode == manufactureCode);
        }

        /// <summary>
        /// Get latest chip with chip spots and spots
        /// </summary>
        /// <param name="chipId">Chip ID</param>
        /// <returns>Latest Chip with chip spots and spots</returns>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "spots", Justification = "Required to be in context")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "chipSpots", Justification = "Required to be in context")]
		public Chip GetLatestChipChipSpotsAndSpots(System.Guid chipId)
        {
			// Spots and chip spots are loaded into the context before the chip so that the chip
			// returned below has them attached without separate loading.
			var spots = _context.Spots.Where(x => x.ChipSpots.Any(y => y.Chip.ChipId == chipId)).ToList();
			var chipSpots = _context.ChipSpots.Where(x => x.Chip.ChipId == chipId).ToList();
            // Several rows may share a ChipId with different ChipVersion; the highest version is
            // taken, or null when none exist.
            var chip = _context.Chips.Where(x => x.ChipId == chipId).OrderByDescending(g => g.ChipVersion);
            
            return chip.FirstOrDefault();
        }

        /// <summary>
        /// Refresh instrument
        /// </summary>
        /// <param name="instrument">Instrument object</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "chip", Justification = "Required to be in context")]
        public void RefreshInstrument(Entity.Models.Instrument instrument)
        {
			// Loads the latest chip with its spots into the context before the reload; the result
			// is kept only for that effect. Throws if the instrument has no Chip.
			var chip = GetLatestChipChipSpotsAndSpots(instrument.Chip.ChipId);

            // Reload overwrites the tracked values of the instrument with those from the database
            // and discards unsaved changes to it.
            _context.Entry(instrument).Reload();
        }

        /// <summary>
        /// Adds a new <see cref="Chip"/>
        /// </summary>
        /// <param name="chip"><see cref="Entity.Models.Chip"/></param>
        public void Add(Entity.Models.Chip chip)
        {
            _context.Chips.Add(chip);
        }

        /// <summary>
        /// Removes the <see cref="Entity.Models.Chip"/>
        /// </summary>
        /// <param name="chip"><see cref="Entity.Models.Chip"/></param>
        public void Remove(Entity.Models.Chip chip)
        {
            _context.Chips.Remove(chip);
        }

        /// <summary>
        /// Check if the chip id is attached to any instrument
        /// </summary>
        /// <param name="chipId">Chip Id</param>
        /// <returns>bool</returns>
        public bool IsChipConnectedToAnyInstrument(System.Guid chipId)
        {
            return _context.Instruments.Any(x => x.Chip.ChipId == chipId);
        }

        /// <summary>
        /// Save Instrument
        /// </summary>
        public void Save()
        {
            // Nothing reaches the database until this is called; the Add and Remove methods only
            // change the context.
            _context.SaveChanges();
        }
    }
}
