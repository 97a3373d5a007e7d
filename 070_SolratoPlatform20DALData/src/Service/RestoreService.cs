/*
 * Writes the not-yet-saved parts of a run to a restore file, and later merges that file back into
 * the run's database row and marks the run Ready. Each restore file is named after the run id plus
 * RestoreFileExtension. The public static methods create their own short-lived RestoreService when
 * they need the database, and dispose it before returning. CopyRun builds a detached copy holding
 * only entities the run service reports as added, so the restore step appends them next to what
 * the database already holds. Restore files that match aborted runs can be listed, checked for,
 * merged or deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels;
using Run = Solrato.Platform20.DAL.Entity.Models.Run;

namespace Solrato.Platform20.DAL.Data.Service
{
	public class RestoreService : IDisposable
	{
		/// <summary>
		/// Owned by this instance; Dispose releases it and sets it to null, so a second Dispose
		/// call does nothing.
		/// </summary>
		private DatabaseContext _context;
		/// <summary>
		/// Every lookup, write, merge and delete builds its file name as run id plus this suffix,
		/// so they all find the same file.
		/// </summary>
		private const string RestoreFileExtension = ".B8Ktmp";


		public RestoreService(string connectionString)
		{
			_context = new DatabaseContext(connectionString);
		}

		protected RestoreService(DatabaseContext context)
		{
			_context = context;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			if (_context == null)
			{
				return;
			}
			_context.Dispose();
			_context = null;
		}

		private ActivityHistory GetActiveHistory(Guid runId)
		{
			return ContextExceptionHandling.CatchKnownExceptions(() => _context.ActivityHistories.FirstOrDefault(a => a.ExternalId == runId));
		}

		private Run GetRun(Guid runId)
		{
			return ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.FirstOrDefault(x => x.RunId == runId));
		}

		/// <summary>
		/// Any SystemException that comes out of CatchKnownExceptions during SaveChanges is
		/// rethrown as a DatabaseException, with the original as the inner exception.
		/// </summary>
		private void Save()
		{
			try
			{
				ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
			}
			catch (SystemException ex)
			{
				throw new DatabaseException(ex.Message, ex);
			}
		}

		public static bool ExistResultToRestore(Guid externalId)
		{
			var path = Path();
			return File.Exists(path + externalId +  RestoreFileExtension);
		}

		public static List<Run> GetRunsPossibleToRestore(string path, string databaseConnectionString)
		{
			string fileExtension = "*" + RestoreFileExtension;

            // Each matching file name has its extension stripped and is parsed as a Guid. A name
            // that is not a GUID makes Guid.Parse throw, and the whole listing fails.
            var fileList = Directory.GetFiles(path, fileExtension).ToList().ConvertAll(System.IO.Path.GetFileNameWithoutExtension).ConvertAll(Guid.Parse);
			using (RestoreService restoreService = new RestoreService(databaseConnectionString))
			{
				return restoreService.GetRuns(fileList);
			}
		}

		private List<Run> GetRuns(List<Guid> fileList)
		{
			// Keeps only runs that have a file and are still Aborted. A file with no matching run,
			// or whose run is in another state, is silently left out.
			return _context.Runs.Where(x => fileList.Contains(x.RunId) && x.State == RunState.Aborted).ToList();
		}

		/// <summary>
		/// The caller chooses the folder here, while the restore and delete methods look in Path(),
		/// so both must point at the same place for the file to be found later.
		/// </summary>
		public static void SaveUnsavedDataToFile(Run run, IRunService runService, string path)
		{
			if (run == null)
			{
				throw new ArgumentException("Run is null");
			}
			var unsaved = CopyRun(run, runService);
			var saveFileName = System.IO.Path.Combine(path, run.RunId + ".recover");
			var restoreFileName = System.IO.Path.Combine(path, run.RunId + RestoreFileExtension);
			// The run is first saved under the ".recover" name and only then moved to the restore
			// name. A file with the restore extension therefore appears only after the save call
			// has returned.
			SerializeRunToFile(unsaved, saveFileName, restoreFileName);
		}

		/// <summary>
		/// Returns false, with updatedChipId left as Guid.Empty, when the run is not in the
		/// database or its file is missing. updatedChipId is set only when the file carried a chip,
		/// meaning the chip was unsaved when the file was written.
		/// </summary>
		public static bool SaveRunFileToDatabase(string databaseConnectionString, Guid runId, int restoreCommandTimeout, out Guid updatedChipId)
		{
			bool restored = false;
			var fileName = System.IO.Path.Combine(Path(), runId + RestoreFileExtension);
			updatedChipId = Guid.Empty;
			using (RestoreService restoreService = new RestoreService(databaseConnectionString))
			{
				((IObjectContextAdapter)restoreService._context).ObjectContext.CommandTimeout = restoreCommandTimeout;
				Run run = restoreService.GetRun(runId);
				if (run != null && File.Exists(fileName))
				{
					Run fileRun = EntityModelsSerializeHandler.RestoreFile<Run>(fileName);
					if (fileRun.Chip != null)
					{
						run.Chip = fileRun.Chip;
						updatedChipId = fileRun.Chip.ChipId;
					}
					// The file holds only entities that were unsaved when it was written, so these
					// are appended to the run's collections rather than replacing them.
					foreach (RunMetaData metaData in fileRun.RunMetaDataCollection)
					{
						run.RunMetaDataCollection.Add(metaData);
					}
					foreach (Cycle cycle in fileRun.Cycles)
					{
						run.Cycles.Add(cycle);
					}
					foreach (DetectorRead detRead in fileRun.DetectorReads)
					{
						run.DetectorReads.Add(detRead);
					}
					// Marks the recovered run as Ready, so it no longer matches the Aborted filter in
					// GetRuns.
					run.State = RunState.Ready;
					run.StopDate = fileRun.StopDate;
					run.ModifiedDate = fileRun.ModifiedDate;
					run.ExitCode = fileRun.ExitCode;
					run.RunData = fileRun.RunData;
					ActivityHistory history = restoreService.GetActiveHistory(runId);
					if (history != null)
					{
						history.State = RunState.Ready;
						history.StopDate = fileRun.StopDate;
					}
					restoreService.Save();
					// The delete comes after the save. If Save throws, the file stays, the run
					// stays Aborted, and the restore can be retried.
					File.Delete(fileName);
					restored = true;
				}
			}
			return restored;
		}

		public static void DeleteFile(Guid runId)
		{
			var path = Path();
			var fileName = System.IO.Path.Combine(path, runId + RestoreFileExtension);
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}
		}

		#region Copy Run

		/// <summary>
		/// Copies the run's scalar fields, then every child collection filtered by
		/// runService.IsInAddedState, so entities already in the database are left out. Inside an
		/// added cycle or detector read, however, every child is copied without checking.
		/// </summary>
		private static Run CopyRun(Run run, IRunService runService)
		{
			Run unsaved = new Run
			{
				RunId = run.RunId,
				StopDate = run.StopDate,
				ModifiedDate = run.ModifiedDate,
				ExitCode = run.ExitCode,
				RunData = run.RunData,
			};
			// The chip is copied only when the chip itself is added. In that case each of its
			// spots is still filtered one by one.
			if (run.Chip != null && runService.IsInAddedState(run.Chip))
			{
				unsaved.Chip = new Chip
				{
					ChipId = run.Chip.ChipId,
					ChipVersion = run.Chip.ChipVersion,
					LotNumber = run.Chip.LotNumber,
					FirstDockDate = run.Chip.FirstDockDate,
					LastModDate = run.Chip.LastModDate,
					LastUseDate = run.Chip.LastUseDate,
					Name = run.Chip.Name,
					ChipType = run.Chip.ChipType,
					Comments = run.Chip.Comments,
				};
				foreach (ChipSpot chipSpot in run.Chip.ChipSpots)
				{
					if (runService.IsInAddedState(chipSpot))
					{
						unsaved.Chip.ChipSpots.Add(new ChipSpot
						{
							ChipSpotId = chipSpot.ChipSpotId,
							LigandName = chipSpot.LigandName,
							ImmobilizationLevel = chipSpot.ImmobilizationLevel,
							ImmobilizationDate = chipSpot.ImmobilizationDate,
							Comments = chipSpot.Comments,
							ImmobilizationMethod = chipSpot.ImmobilizationMethod,
							ContactTime = chipSpot.ContactTime,
							MolecularWeight = chipSpot.MolecularWeight,
							SpotId = chipSpot.SpotId,
							State = chipSpot.State,
						});
					}
				}
			}
			foreach (RunMetaData metaData in run.RunMetaDataCollection)
			{
				if (runService.IsInAddedState(metaData))
				{
					unsaved.RunMetaDataCollection.Add(new RunMetaData
					{
						Key = metaData.Key,
						ValueType = metaData.ValueType,
						Value = metaData.Value,
					});
				}
			}
			foreach (DetectorRead detectorRead in run.DetectorReads)
			{
				if (runService.IsInAddedState(detectorRead))
				{
					unsaved.DetectorReads.Add(Copy(detectorRead));
				}
			}
			// Shared by every curve of every copied cycle, so each axis type id is turned into a
			// single new Axistype instance for the whole run.
			var newAxisTypes = new List<Axistype>();
			foreach (Cycle cycle in run.Cycles)
			{
				if (runService.IsInAddedState(cycle))
				{
					unsaved.Cycles.Add(Copy(cycle, runService, newAxisTypes));
				}
			}
			return unsaved;
		}

		/// <summary>
		/// Only the cycle was tested for added state. Its metadata, events and curves are all
		/// copied unconditionally.
		/// </summary>
		private static Cycle Copy(Cycle cycle, IRunService runService, List<Axistype> newAxisTypes)
		{
			Cycle copied = new Cycle
			{
				CycleNumber = cycle.CycleNumber,
				Title = cycle.Title,
				StepName = cycle.StepName,
				StepPurpose = cycle.StepPurpose,
				Temperature = cycle.Temperature,
			};
			foreach (CycleMetaData metaData in cycle.CycleMetaDataCollection)
			{
				copied.CycleMetaDataCollection.Add(new CycleMetaData
				{
					Key = metaData.Key,
					ValueType = metaData.ValueType,
					Value = metaData.Value,
				});
			}
			foreach (CycleEvent cycleEvent in cycle.CycleEvents)
			{
				copied.CycleEvents.Add(new CycleEvent
				{
					EventTime = cycleEvent.EventTime,
					EventId = cycleEvent.EventId,
					EventParameters = cycleEvent.EventParameters,
				});
			}
			foreach (Curve curve in cycle.Curves)
			{
				copied.Curves.Add(Copy(curve, runService, newAxisTypes));
			}
			return copied;
		}

		private static Curve Copy(Curve curve, IRunService runService, List<Axistype> newAxisTypes)
		{
			Curve copied = new Curve
			{
				CurveType = curve.CurveType,
				CurveName = curve.CurveName,
				YValues = curve.YValues,
				XValues = curve.XValues,
				DiodeRow = curve.DiodeRow,
				YType = curve.YType,
				YScale = curve.YScale,
				WarningType = curve.WarningType,
				IsUsed = curve.IsUsed,
				YAxisType = curve.YAxisType,
				XAxisType = curve.XAxisType,
				SpotId = curve.SpotId,
			};
			// Example: two curves whose AxisTypeX both have Axistypeid 3. The first curve creates
			// a new Axistype and adds it to newAxisTypes, and the second curve finds and reuses
			// that same object. An axis type that is not in added state is not linked at all,
			// although the scalar XAxisType and YAxisType values are still copied.
			if (curve.AxisTypeX != null && runService.IsInAddedState(curve.AxisTypeX))
			{
				var axisType = newAxisTypes.FirstOrDefault(x => x.Axistypeid == curve.AxisTypeX.Axistypeid);
				if (axisType != null)
				{
					copied.AxisTypeX = axisType;
				}
				else
				{
					axisType = new Axistype
					{
						Axistypeid = curve.AxisTypeX.Axistypeid,
						Type = curve.AxisTypeX.Type,
						Unit = curve.AxisTypeX.Unit
					};
					newAxisTypes.Add(axisType);
					copied.AxisTypeX = axisType;
				}
			}
			if (curve.AxisTypeY != null && runService.IsInAddedState(curve.AxisTypeY))
			{
				var axisType = newAxisTypes.FirstOrDefault(x => x.Axistypeid == curve.AxisTypeY.Axistypeid);
				if (axisType != null)
				{
					copied.AxisTypeY = axisType;
				}
				else
				{
					axisType = new Axistype
					{
						Axistypeid = curve.AxisTypeY.Axistypeid,
						Type = curve.AxisTypeY.Type,
						Unit = curve.AxisTypeY.Unit
					};
					newAxisTypes.Add(axisType);
					copied.AxisTypeY = axisType;
				}
			}
			foreach (CurveMetaData metaData in curve.CurveMetaDataCollection)
			{
				copied.CurveMetaDataCollection.Add(new CurveMetaData
				{
					Key = metaData.Key,
					ValueType = metaData.ValueType,
					Value = metaData.Value
				});
			}
			foreach (DipWarning warning in curve.DipWarnings)
			{
				copied.DipWarnings.Add(new DipWarning
				{
					Index = warning.Index,
					Flag = warning.Flag
				});
			}
			foreach (XDeltaValue deltaValue in curve.XDeltaValues)
			{
				copied.XDeltaValues.Add(new XDeltaValue
				{
					Index = deltaValue.Index,
					DeltaValue = deltaValue.DeltaValue,
					Offset = deltaValue.Offset
				});
			}

			foreach (TimeCorrection timeCorrection in curve.TimeCorrections)
			{
				copied.TimeCorrections.Add(new TimeCorrection
				{
					FromTime = timeCorrection.FromTime,
					Correction = timeCorrection.Correction
				});
			}
			foreach (ReportPoint reportPoint in curve.ReportPoints)
			{
				copied.ReportPoints.Add(new ReportPoint
				{
					Time = reportPoint.Time,
					Window = reportPoint.Window,
					BaseLine = reportPoint.BaseLine,
					AbsoluteResponse = reportPoint.AbsoluteResponse,
					Slope = reportPoint.Slope,
					Lrsd = reportPoint.Lrsd,
					MinValue = reportPoint.MinValue,
					MaxValue = reportPoint.MaxValue,
					MeanValue = reportPoint.MeanValue,
					RelativeResponse = reportPoint.RelativeResponse,
					Name = reportPoint.Name
				});
			}
			foreach (InjectData injectData in curve.InjectDataCollection)
			{
				copied.InjectDataCollection.Add(Copy(injectData));
			}
			return copied;
		}

		private static InjectData Copy(InjectData injectData)
		{
			InjectData copied = new InjectData
			{
				StartTime = injectData.StartTime,
				StopTime = injectData.StopTime,
				Position = injectData.Position,
				Flow = injectData.Flow,
				DissociationEndTime = injectData.DissociationEndTime,
				ReadyTime = injectData.ReadyTime,
				Index = injectData.Index,
				InjectType = injectData.InjectType,
				Solution = injectData.Solution,
				PlateIdentity = injectData.PlateIdentity,
				ControlType = injectData.ControlType,
				Concentration = injectData.Concentration,
				MolecularWeight = injectData.MolecularWeight,
				MixSolution = injectData.MixSolution,
				WarningType = injectData.WarningType,
				ContactTime = injectData.ContactTime,
				DissociationTime = injectData.DissociationTime,
				MixFraction = injectData.MixFraction
			};
			foreach (InjectMetaData metaData in injectData.InjectMetaDataCollection)
			{
				copied.InjectMetaDataCollection.Add(new InjectMetaData
				{
					Key = metaData.Key,
					ValueType = metaData.ValueType,
					Value = metaData.Value
				});
			}
			return copied;
		}

		/// <summary>
		/// Keeps the original Id and ChipId. Cycle is assigned the same object the original points
		/// to, not a copy made by Copy(Cycle).
		/// </summary>
		private static DetectorRead Copy(DetectorRead detectorRead)
		{
			DetectorRead copied = new DetectorRead
			{
				Id = detectorRead.Id,
				ChipId = detectorRead.ChipId,
				ChipVersion = detectorRead.ChipVersion,
				CreateDate = detectorRead.CreateDate,
				CycleTime = detectorRead.CycleTime,
				Name = detectorRead.Name,
				RunLocation = detectorRead.RunLocation,
				Cycle = detectorRead.Cycle
			};
			foreach (Dip dip in detectorRead.Dips)
			{
				copied.Dips.Add(new Dip
				{
					DiodeRow = dip.DiodeRow,
					Normalized = dip.Normalized,
					YValues = dip.YValues,
					SpotId = dip.SpotId
				});
			}
			return copied;
		}

		#endregion

		/// <summary>
		/// Saving with ImportExportFasterService before File.Move means a failed save leaves at
		/// most a ".recover" file, which no restore-extension lookup matches.
		/// </summary>
		private static void SerializeRunToFile(Run run, string saveFileName, string restoreFileName)
		{
			ImportExportFasterService.Save(run, saveFileName);
			File.Move(saveFileName, restoreFileName);
		}

		/// <summary>
		/// The folder in which ExistResultToRestore, SaveRunFileToDatabase and DeleteFile look for
		/// restore files.
		/// </summary>
		public static string Path()
		{
			return Folders.ControlSoftware();
		}
	}
}
