/*
 * Runs MDL method text through a method run manager with no instrument attached and turns the
 * outcome into MdlMethodData: syntax errors, runtime and consumption estimates, trays, buffer
 * position, temperature changes and error flags. Results come from a PrerunCache, which calls
 * UncachedPrerunMethod on a miss and keeps up to 15 entries for one minute. The constructor sets
 * up the shared manager with the reagent station rack before any prerun, and AdjustMethod uses
 * that same manager.
 */
using System;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Converters;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Mdl
{
   public class MdlPrerunner: IMdlPrerunner
   {
      public MdlPrerunner(CommandManager configuration, int maxTrays, RackDefinition reagentStation, RackDefinitions rackDefinitions)
      {
         MaxTrays           = maxTrays;
         MethodRunManager   = new MethodRunManager(configuration, rackDefinitions, null);
         MethodRunManager.RackManager.ReagentStation = new Solrato.Platform20.Common.Positioning.RackPositions.Rack(reagentStation);
         PrerunCache        = new PrerunCache(UncachedPrerunMethod, maxCacheSize: 15, maxAge : TimeSpan.FromMinutes(1));
      }

      private int               MaxTrays           { get; }
      private MethodRunManager  MethodRunManager   { get; }
      private PrerunCache       PrerunCache        { get; }

      /// <summary>
      /// Loads the method with the given initial state and maps each estimate into the result. The
      /// error list is materialised once, so the same list supplies both the returned errors and
      /// the count for the error flags.
      /// </summary>
      internal MdlMethodData UncachedPrerunMethod(string method, InitialPrerunState initialPrerunState)
      {
         var maxShelfCount       = MaxTrays;
         var mdlMethod           = MethodRunManager.LoadMethod(new StringReader(method), initialPrerunState);
         var errorList           = MdlErrorMessageConverter.ToMdlSyntaxErrors(mdlMethod.ErrorList);
         var methodRuntimeAndBuf = mdlMethod.RuntimeAndBufferEstimates;
         var temperatureChanges  = new TemperatureChanges(methodRuntimeAndBuf.TemperatureChanges.Count, methodRuntimeAndBuf.TemperatureChanges.TemperatureMin, methodRuntimeAndBuf.TemperatureChanges.TemperatureMax);
         var errorListList       = errorList.ToList();
         MdlMethodData mdlMethodData = new MdlMethodData
         (
            errorList:              errorListList,
            isResultsGenerated:             mdlMethod.IsResultDataGenerated(),
            isAnyTrayPositionsUsed:       mdlMethod.IsAnyTrayPositionsUsed(),
            estimatedRuntime:              TimeSpan.FromSeconds(methodRuntimeAndBuf.Runtime),
            estimatedBufferConsumption:           methodRuntimeAndBuf.Buffer,
            waterConsumption:            methodRuntimeAndBuf.Water,
            reagentConsumption:          methodRuntimeAndBuf.Reagent,
            definedTrays:                  HotelAdaptor.FromMethodRunRackManager(mdlMethod.RackManager, maxShelfCount),
            bufferPosition:  BufferPositionConverter.FromChar(mdlMethod.BufferPosition),
            bufferName:   methodRuntimeAndBuf.BufferName,
            waterName:        methodRuntimeAndBuf.WaterName,
            reagentName:      methodRuntimeAndBuf.ReagentName,
            temperatureChanges:      temperatureChanges ,
            prerunErrorTypes:       GeneratePrerunErrorFlags(mdlMethod.RackManager, maxShelfCount, errorListList.Count)
         );

         return mdlMethodData;
      }

      /// <summary>
      /// The flags combine: any syntax error sets Error, and a booked vial beyond the allowed shelf
      /// count sets TooManyTraysHaveBeenUsed.
      /// </summary>
      internal static MdlPrerunErrorTypes GeneratePrerunErrorFlags(RackManager rackManager, int maxShelfCount, int errorCount)
      {
         MdlPrerunErrorTypes prerunErrors = MdlPrerunErrorTypes.None;

         if (errorCount > 0)
         {
            prerunErrors |= MdlPrerunErrorTypes.Error;
         }

         // Shelves are numbered from 1 in tray order, null trays included, and the last shelf that
         // holds a booked vial wins. For example, trays null, booked, empty, booked with a limit
         // of 3 give maxUsedShelf 4, which sets the too-many flag.
         var maxUsedShelf = 0;
         var currentShelf = 0;
         foreach (var rackTray in rackManager.Trays)
         {
            currentShelf++;
            if (rackTray != null  && rackTray.ContainsAnyBookedVials())
            {
               maxUsedShelf = currentShelf;
            }
         }

         if (maxUsedShelf > maxShelfCount)
         {
            prerunErrors |= MdlPrerunErrorTypes.TooManyTraysHaveBeenUsed;
         }

         return prerunErrors;
      }

      public MdlMethodData Prerun(string mdl)
      {
         // Passes no initial state, unlike the overload that takes a setup.
         return PrerunCache.Prerun(mdl, null);
      }

      public MdlMethodData Prerun(string mdl,MdlPrerunSetup prerunSetup)
      {
         // A null setup or a missing buffer position falls back to A. Only the first character of
         // the converted text becomes the initial buffer descriptor.
         char bufferDescriptor = BufferPositionConverter.ToString(prerunSetup?.InitialBufferPosition ?? BufferPosition.A, "A")[0];
         return PrerunCache.Prerun(mdl, new InitialPrerunState(bufferDescriptor));
      }

      public string AdjustMethod(string mdl)
      {
         // The reader is disposed when the method returns, after the shared manager has produced
         // the adjusted text.
         using var reader = new StringReader(mdl);
         return MethodRunManager.AdjustMethod(reader);
      }
   }
}
