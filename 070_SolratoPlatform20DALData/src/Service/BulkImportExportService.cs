/*
 * Collects imported cycles into in-memory DataTables, along with each cycle's events and metadata
 * and each curve with all its child data, then bulk-copies every table inside the caller's
 * connection and transaction. The DataTables are shaped from the BULK_ database tables. New cycle
 * and curve ids continue from the current maximum in the database, and new inject data ids are
 * counted locally from 1. Each assigned id is written back onto its entity so that child rows can
 * reference it. Axis types are looked up, or created, through the Entity Framework context.
 * BulkCycles drives the whole process, and the tables are created once in the constructor.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Data.Service
{
    public sealed class BulkImportExportService : IDisposable
    {
        /// <summary>
        /// One bulk-copy object serves every table; WriteToServer points it at each table by
        /// changing DestinationTableName before every copy.
        /// </summary>
        private readonly SqlBulkCopy _bulkCopy;
        private readonly DatabaseContext _context;
        private readonly SqlConnection _sqlConnection;
        private readonly SqlTransaction _sqlTransaction;

        /// <summary>
        /// Last curve id handed out; 0 means the database maximum has not been read yet, so
        /// NewCurveId queries it on first use.
        /// </summary>
        private int _newCurveId;

        /// <summary>
        /// Last cycle id handed out, with the same meaning of 0 as for curves.
        /// </summary>
        private int _newCycleId;

        #region DataTables
        private readonly DataTable _cycleTable;
        private readonly DataTable _cycleEventTable;
        private readonly DataTable _cycleMetaDataTable;

        private readonly DataTable _curveTable;
        private readonly DataTable _curveMetaDataTable;
        private readonly DataTable _diplagTable;
        private readonly DataTable _timeCorrectionTable;

        private readonly DataTable _injectDataTable;
        private readonly DataTable _injectMetaDataTable;

        private readonly DataTable _reportPointTable;
        private readonly DataTable _xDeltaTable;

        #endregion

        /// <summary>
        /// Every read uses up one id, so read it once per curve. The first read takes MAX(CURVEID)
        /// from CURVE within the transaction and adds one, and later reads keep counting in memory.
        /// Example: with a maximum of 41, reads return 42, 43, 44. An empty table gives 0, so the
        /// first id is 1.
        /// </summary>
        public int NewCurveId
        {
            get
            {
                if (_newCurveId == 0)
                {
                    _newCurveId = GetNewId("CURVE");
                }
                return ++_newCurveId;
            }
        }

        /// <summary>
        /// Same scheme as NewCurveId, over MAX(CYCLEID) in CYCLE; each read uses up one id.
        /// </summary>
        public int NewCycleId
        {
            get
            {
                if (_newCycleId == 0)
                {
                    _newCycleId = GetNewId("CYCLE");
                }
                return ++_newCycleId;
            }
        }

        /// <summary>
        /// Inject data ids start at 1 and are counted per service instance, without any database
        /// lookup.
        /// </summary>
        private int _newInjectDataId = 1;

        public BulkImportExportService(DatabaseContext context, SqlConnection sqlConnection, SqlTransaction sqlTransaction)
        {
            _context = context;
            _sqlConnection = sqlConnection;
            _sqlTransaction = sqlTransaction;
            // The timeout is in seconds for each bulk copy. A missing or empty setting falls back
            // to 60, and a non-numeric value makes Convert.ToInt32 throw.
            var timeout = ConfigurationManager.AppSettings["FileImportBulkCopyTimeout"];

            // Passing the transaction makes every copy part of the caller's transaction; TableLock
            // requests a table-level lock for each copy.
            _bulkCopy = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.TableLock, sqlTransaction)
            {
                BulkCopyTimeout = string.IsNullOrEmpty(timeout) ? 60 : Convert.ToInt32(timeout, CultureInfo.InvariantCulture)
            };

            // Each table takes its column layout from the database, so the positional indexes used
            // in the Bulk methods must follow each table's column order.
            _cycleTable = GetDataTable("BULK_CYCLE");
            _cycleEventTable = GetDataTable("BULK_CYCLEEVENT");
            _cycleMetaDataTable = GetDataTable("BULK_CYCLEMETADATA");
            _curveTable = GetDataTable("BULK_CURVE");
            _curveMetaDataTable = GetDataTable("BULK_CURVEMETADATA");
            _diplagTable = GetDataTable("BULK_DIPFLAG");
            _timeCorrectionTable = GetDataTable("BULK_TIMECORRECTION");
            _injectDataTable = GetDataTable("BULK_INJECTDATA");
            _injectMetaDataTable = GetDataTable("BULK_INJECTMETADATA");
            _reportPointTable = GetDataTable("BULK_REPORTPOINT");
            _xDeltaTable = GetDataTable("BULK_XDELTAVALUES");
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing when either argument is null. Rows for all cycles are collected first and
        /// written once at the end.
        /// </summary>
        public void BulkCycles(IEnumerable<Cycle> cycles, Run newRun)
        {
            if (cycles == null || newRun == null)
            {
                return;
            }

            foreach (var cycle in cycles)
            {
 
                if (cycle.CycleId == 0)
                {
                    cycle.CycleId = NewCycleId;
                }

                #region Cycle Table

                var dr = _cycleTable.NewRow();
                dr[0] = cycle.CycleId;
                dr[1] = cycle.CycleNumber;
                dr[2] = cycle.Title;
                dr[3] = cycle.StepName;
                dr[4] = cycle.StepPurpose;
                dr[5] = cycle.Temperature.HasValue ? cycle.Temperature : DBNull.Value;
                dr[6] = newRun.RunId;
                _cycleTable.Rows.Add(dr);

                #endregion

                #region Bulk MetaData

                BulkCycleMetaData(cycle);

                #endregion

                #region Bulk CycleEvents

                BulkCycleEvents(cycle);

                #endregion

                #region Bulk Curves

                // newRun.Chip must be set, because its ChipSpots are read here to map each curve's
                // spot to a stored spot id.
                BulkCurves(cycle, newRun.Chip.ChipSpots);

                #endregion
            }

            #region Preform Bulk copy

            // Tables holding cycle and curve rows are copied before the tables whose rows carry
            // those ids.
            WriteToServer(_cycleTable);
            WriteToServer(_cycleEventTable);
            WriteToServer(_cycleMetaDataTable);

            WriteToServer(_curveTable);
            WriteToServer(_curveMetaDataTable);
            WriteToServer(_diplagTable);
            WriteToServer(_timeCorrectionTable);
            WriteToServer(_injectDataTable);
            WriteToServer(_injectMetaDataTable);
            WriteToServer(_reportPointTable);
            WriteToServer(_xDeltaTable);

            #endregion
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "Stored procedure for simpliest select is not an option")]
        private DataTable GetDataTable(string tableName)
        {
            // Loads the table's existing rows together with its column schema. The table name is
            // set afterwards because WriteToServer uses it as the destination table.
            var selectAllCommand = new SqlCommand(string.Concat("SELECT * FROM ", tableName), _sqlConnection, _sqlTransaction);
            var dataReader = selectAllCommand.ExecuteReader();
            var dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            dataTable.Load(dataReader);
            dataTable.TableName = tableName;
            return dataTable;
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "Stored procedure for simpliest select is not an option")]
        private int GetNewId(string tableName)
        {
            // The id column name is the table name plus ID, so "CURVE" queries CURVEID. Any result
            // that is not an int, including DBNull from an empty table, becomes 0.
            var sqlCommand = new SqlCommand($"SELECT MAX({tableName}ID) FROM {tableName}", _sqlConnection, _sqlTransaction);

            return sqlCommand.ExecuteScalar() as int? ?? 0;
        }

        private void WriteToServer(DataTable dataTable)
        {
            _bulkCopy.DestinationTableName = dataTable.TableName;
            _bulkCopy.WriteToServer(dataTable);
        }

        /// <summary>
        /// Skips a null cycle or a cycle with no events; each row carries the cycle id assigned in
        /// BulkCycles.
        /// </summary>
        private void BulkCycleEvents(Cycle cycle)
        {
            if (cycle == null || cycle.CycleEvents.Count == 0)
            {
                return;
            }
            foreach (var cycleEvent in cycle.CycleEvents)
            {
                var dr = _cycleEventTable.NewRow();
                dr[0] = cycleEvent.EventId;
                dr[1] = cycleEvent.EventTime;
                dr[2] = cycleEvent.EventId;
                dr[3] = cycleEvent.EventParameters;
                dr[4] = cycle.CycleId;
                _cycleEventTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Rows here put ValueType before Value, whereas curve and inject metadata rows put Value
        /// first; the indexes must match each table separately.
        /// </summary>
        private void BulkCycleMetaData(Cycle cycle)
        {
            if (cycle == null || cycle.CycleMetaDataCollection.Count == 0)
            {
                return;
            }
            foreach (var metaData in cycle.CycleMetaDataCollection)
            {
                var dr = _cycleMetaDataTable.NewRow();
                dr[0] = cycle.CycleId;
                dr[1] = metaData.Key;
                dr[2] = metaData.ValueType;
                dr[3] = metaData.Value;
                _cycleMetaDataTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Looks first among entities already tracked by the context, including ones added but not
        /// yet saved, and then queries the database. A Type and Unit pair found in neither place is
        /// created with a sequential GUID and saved at once, so later curves with the same pair
        /// reuse it.
        /// </summary>
        private Guid GetAxisTypeId(Axistype axistype)
        {
            var dbAxisType = _context.AxisTypes.Local.FirstOrDefault(at => at.Type == axistype.Type && at.Unit == axistype.Unit) ??
                             _context.AxisTypes.FirstOrDefault(at => at.Type == axistype.Type && at.Unit == axistype.Unit);

            if (dbAxisType == null)
            {
                dbAxisType = new Axistype
                {
                    Axistypeid = SequentialGuidGenerator.NewSequentialGuid(),
                    Type = axistype.Type,
                    Unit = axistype.Unit
                };
                _context.AxisTypes.Add(dbAxisType);
                _context.SaveChanges();
            }

            return dbAxisType.Axistypeid;
        }

        /// <summary>
        /// Matches on flow cell and flow channel among the run's chip spots. No match gives
        /// Guid.Empty rather than null, so the curve row then holds an empty GUID instead of
        /// DBNull.
        /// </summary>
        private static Guid GetSpotId(Spot importedSpot, ICollection<ChipSpot> chipChipSpots)
        {
            if (importedSpot == null)
            {
                return Guid.Empty;
            }

            return chipChipSpots.FirstOrDefault(x => x.Spot.FlowCell == importedSpot.FlowCell && x.Spot.FlowChannel == importedSpot.FlowChannel)?.Spot?.SpotId ?? Guid.Empty;
        }

        private void BulkCurves(Cycle cycle, ICollection<ChipSpot> chipChipSpots)
        {
            if (cycle == null || cycle.Curves.Count == 0)
            {
                return;
            }
            foreach (var curve in cycle.Curves)
            {
                // The id is assigned before any child rows are built, because every child row
                // below reads curve.CurveId.
                if (curve.CurveId == 0)
                {
                    curve.CurveId = NewCurveId;
                }
                var dr = _curveTable.NewRow();
                dr[0] = curve.CurveId;
                dr[1] = GetAxisTypeId(curve.AxisTypeX);
                dr[2] = GetAxisTypeId(curve.AxisTypeY);
                // A curve without a spot stores DBNull; a curve with a spot stores the matched id
                // or Guid.Empty.
                dr[3] = curve.Spot != null ? GetSpotId(curve.Spot, chipChipSpots) : DBNull.Value;
                dr[4] = curve.CurveType;
                dr[5] = curve.CurveName;
                dr[6] = curve.YValues;
                dr[7] = curve.XValues;
                dr[8] = curve.DiodeRow.HasValue ? curve.DiodeRow : DBNull.Value;
                dr[9] = curve.YType;
                dr[10] = curve.YScale.HasValue ? curve.YScale : DBNull.Value;
                dr[11] = curve.WarningType;
                dr[12] = curve.IsUsed;
                dr[13] = cycle.CycleId;
                _curveTable.Rows.Add(dr);

                #region Bulk CurveMetaData

                BulkCurveMetaDatas(curve);

                #endregion

                #region Bulk CurveDipFlag

                BulkCurveDipFlags(curve);

                #endregion

                #region Bulk CurveTimeCorrection

                BulkCurveTimeCorrections(curve);

                #endregion

                #region Bulk Curve InjectData

                // Inject data must be staged before report points, because report points read the
                // inject data ids set here.
                BulkCurveInjectData(curve);

                #endregion

                #region Bulk Curve ReportPoints

                BulkCurveReportPoints(curve);

                #endregion

                #region Bulk Curve XDeltaValues

                BulkCurveXDeltaValues(curve);

                #endregion
            }
        }

        private void BulkCurveMetaDatas(Curve curve)
        {
            if (curve == null || curve.CurveMetaDataCollection.Count == 0)
            {
                return;
            }
            foreach (var metaData in curve.CurveMetaDataCollection)
            {
                var dr = _curveMetaDataTable.NewRow();
                dr[0] = curve.CurveId;
                dr[1] = metaData.Key;
                dr[2] = metaData.Value;
                dr[3] = metaData.ValueType;
                _curveMetaDataTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Dip flag, time correction, report point and x-delta rows keep the ids already on their
        /// entities; only cycles, curves and inject data get generated ids.
        /// </summary>
        private void BulkCurveDipFlags(Curve curve)
        {
            if (curve == null || curve.DipWarnings.Count == 0)
            {
                return;
            }
            foreach (var dipFlag in curve.DipWarnings)
            {
                var dr = _diplagTable.NewRow();
                dr[0] = dipFlag.DipWarningId;
                dr[1] = dipFlag.Index;
                dr[2] = dipFlag.Flag;
                dr[3] = curve.CurveId;
                _diplagTable.Rows.Add(dr);
            }
        }

        private void BulkCurveTimeCorrections(Curve curve)
        {
            if (curve == null || curve.TimeCorrections.Count == 0)
            {
                return;
            }
            foreach (var timeCorrection in curve.TimeCorrections)
            {
                var dr = _timeCorrectionTable.NewRow();
                dr[0] = timeCorrection.TimeCorrectionId;
                dr[1] = timeCorrection.FromTime;
                dr[2] = timeCorrection.Correction;
                dr[3] = curve.CurveId;
                _timeCorrectionTable.Rows.Add(dr);
            }
        }

        private void BulkCurveInjectData(Curve curve)
        {
            if (curve == null || curve.InjectDataCollection.Count == 0)
            {
                return;
            }
            foreach (var injectData in curve.InjectDataCollection)
            {
                var dr = _injectDataTable.NewRow();

                // New inject data gets a local id. The id is written back onto the entity so its
                // metadata rows and linked report points use the same id.
                if (injectData.InjectDataId == 0)
                {
                    injectData.InjectDataId = _newInjectDataId++;
                }
                var injectDataId = injectData.InjectDataId;
                dr[0] = injectDataId;
                dr[1] = injectData.StartTime;
                dr[2] = injectData.StopTime.HasValue ? injectData.StopTime : DBNull.Value;
                dr[3] = injectData.Position;
                dr[4] = injectData.Flow;
                dr[5] = injectData.InjectType;
                dr[6] = injectData.DissociationEndTime.HasValue ? injectData.DissociationEndTime : DBNull.Value;
                dr[7] = injectData.ReadyTime;
                dr[8] = injectData.Index;
                dr[9] = injectData.WarningType;
                dr[10] = injectData.Solution;
                dr[11] = injectData.PlateIdentity;
                dr[12] = injectData.ControlType;
                dr[13] = injectData.Concentration.HasValue ? injectData.Concentration.Value : DBNull.Value;
                dr[14] = injectData.MolecularWeight.HasValue ? injectData.MolecularWeight.Value : DBNull.Value;
                dr[15] = injectData.MixSolution;
                dr[16] = injectData.MixFraction.HasValue ? injectData.MixFraction : DBNull.Value;
                dr[17] = injectData.ContactTime.HasValue ? injectData.ContactTime : DBNull.Value;
                dr[18] = injectData.DissociationTime.HasValue ? injectData.DissociationTime : DBNull.Value;
                dr[19] = curve.CurveId;
                // Column 20 is not assigned and keeps the new row's default value.
                dr[21] = injectData.DilutionFactor.HasValue ? injectData.DilutionFactor : DBNull.Value;
                dr[22] = injectData.SolutionLocked;
                dr[23] = injectData.ConcentrationLocked;
                dr[24] = injectData.MolecularWeightLocked;
                dr[25] = injectData.MixSolutionLocked;
                dr[26] = injectData.DilutionFactorLocked;
                dr[27] = injectData.ControlTypeLocked;
                dr[28] = injectData.ConcentrationUsed;
                dr[29] = injectData.MolecularWeightUsed;
                dr[30] = injectData.DilutionFactorUsed;
                _injectDataTable.Rows.Add(dr);

                BulkCurveInjectMetaData(injectData.InjectMetaDataCollection, injectDataId);
            }
        }

        /// <summary>
        /// A null collection adds nothing; each row uses the id passed in rather than reading it
        /// from the metadata.
        /// </summary>
        private void BulkCurveInjectMetaData(IEnumerable<InjectMetaData> injectMetaDatas, int injectDataId)
        {
            if (injectMetaDatas == null)
            {
                return;
            }
            foreach (var injectMetaData in injectMetaDatas)
            {
                var dr = _injectMetaDataTable.NewRow();
                dr[0] = injectDataId;
                dr[1] = injectMetaData.Key;
                dr[2] = injectMetaData.Value;
                dr[3] = injectMetaData.ValueType;
                dr[4] = injectMetaData.ValueLocked;

                _injectMetaDataTable.Rows.Add(dr);
            }
        }

        private void BulkCurveReportPoints(Curve curve)
        {
            if (curve == null || curve.ReportPoints.Count == 0)
            {
                return;
            }
            foreach (var reportPoint in curve.ReportPoints)
            {
                var dr = _reportPointTable.NewRow();
                dr[0] = reportPoint.ReportPointId;
                dr[1] = reportPoint.Time;
                dr[2] = reportPoint.Window;
                dr[3] = reportPoint.BaseLine;
                // Nullable measurements without a value are written as DBNull.
                dr[4] = reportPoint.AbsoluteResponse.HasValue ? reportPoint.AbsoluteResponse.Value : DBNull.Value;
                dr[5] = reportPoint.Slope.HasValue ? reportPoint.Slope.Value : DBNull.Value;
                dr[6] = reportPoint.SD.HasValue ? reportPoint.SD.Value : DBNull.Value;
                dr[7] = reportPoint.Lrsd.HasValue ? reportPoint.Lrsd.Value : DBNull.Value;
                dr[8] = reportPoint.MinValue.HasValue ? reportPoint.MinValue.Value : DBNull.Value;
                dr[9] = reportPoint.MaxValue.HasValue ? reportPoint.MaxValue.Value : DBNull.Value;
                dr[10] = reportPoint.MeanValue.HasValue ? reportPoint.MeanValue.Value : DBNull.Value;
                dr[11] = reportPoint.RelativeResponse.HasValue ? reportPoint.RelativeResponse : DBNull.Value;
                dr[12] = reportPoint.Name;
                dr[13] = curve.CurveId;
                // A report point linked to inject data stores that object's current id. New inject
                // data of this curve has already been given its generated id above.
                dr[14] = reportPoint.InjectData?.InjectDataId ?? (object)DBNull.Value;

                _reportPointTable.Rows.Add(dr);
            }
        }

        private void BulkCurveXDeltaValues(Curve curve)
        {
            if (curve == null || curve.XDeltaValues.Count == 0)
            {
                return;
            }
            foreach (var xDelta in curve.XDeltaValues)
            {
                var dr = _xDeltaTable.NewRow();
                dr[0] = xDelta.XDeltaValuesId;
                dr[1] = xDelta.Index;
                dr[2] = xDelta.DeltaValue;
                // Offset is the only nullable value here and becomes DBNull when unset.
                dr[3] = xDelta.Offset.HasValue ? xDelta.Offset : DBNull.Value;
                dr[4] = curve.CurveId;
                _xDeltaTable.Rows.Add(dr);
            }
        }
    }
}
