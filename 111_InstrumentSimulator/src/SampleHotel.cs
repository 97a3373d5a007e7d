/*
 * Holds the simulated state of a sample hotel: shelf locks, per-shelf tray flags, door, light, jam
 * and floor state, and the reagent rack types. MaxTrays decides whether the hotel is large, and
 * that choice controls whether the per-shelf tray arrays take part in comparison and copying.
 * IsTrayStateEqual and CopyTrayStateTo cover the same subset of fields. After a copy, the
 * comparison therefore reports equal for those fields.
 */
namespace InstrumentSimulator
{
  public class SampleHotel
  {
    public bool UpperSamplePlateLocked { get; set; } = true;
    public bool UpperReagentRackLocked { get; set; } = true;
    public bool LowerSamplePlateLocked { get; set; } = true;
    public bool LowerReagentRackLocked { get; set; } = true;

    // the "loaded" array should mean the trays that are currently sitting on the shelves
    public bool[] _trayLoaded = new bool[7]; // 1..6
    /// <summary>
    /// Seven entries let shelves 1..6 be indexed directly, leaving index 0 unused by the compare
    /// and copy loops. A MaxTrays above 6 would run those loops past the end of the array.
    /// </summary>
    public bool[] _trayWanted = new bool[7]; // 1..6

    public SampleHotel()
    {
      // With 2 trays, IsLargeHotel is false, so the per-shelf arrays are ignored until MaxTrays is
      // raised.
      MaxTrays = 2;
      UpperTrayLoaded = true;
      LowerTrayLoaded = true;
      IsLightOn = true;
      DoorLocked = false;
      DoorOpen = false;
      TrayJammed = false;
      CurrentFloor = 0;
      // Both loops include index 0, so slot 0 is also set even though nothing else here reads it.
      for (int ii = 0; ii <= 6; ii++)
        _trayLoaded[ii] = true;
      for (int ii = 0; ii <= 6; ii++)
        _trayWanted[ii] = false;

      // The rack types are read from settings once, at construction; later changes to settings do
      // not reach an existing instance.
      Properties.Settings simSettings = Properties.Settings.Default;
      UpperReagentRackType = simSettings.RackOnUpperShelf;
      LowerReagentRackType = simSettings.RackOnLowerShelf;
    }

    public int MaxTrays { get; set; } // simulates whether it's a large hotel

    public bool UpperTrayLoaded { get; set; }
    public bool LowerTrayLoaded { get; set; }

    public bool IsLargeHotel
    {
      // For example, MaxTrays 2 gives false and MaxTrays 6 gives true.
      get => MaxTrays > 2;
    }
    /// <summary>
    /// Returns the array itself, so writing an element through this property changes this hotel's
    /// state; CopyTrayStateTo relies on that to write into the other hotel.
    /// </summary>
    public bool[] TrayLoaded
    {
      get
      {
        return _trayLoaded;
      }
    }
    public bool[] TrayWanted
    {
      get
      {
        return _trayWanted;
      }
    }
    public bool HasRemovableTray { get; set; }
    public bool IsLightOn { get; set; }
    public bool DoorLocked { get; set; }
    public bool DoorOpen { get; set; }
    public bool TrayJammed { get; set; }
    public int CurrentFloor { get; set; }
    public bool SimulateBreakIntoHotelAtNextMove { get; set; }

    public bool SimulatorHasUnlockedRackOnUpperShelf { get; set; }
    public bool SimulatorHasUnlockedRackOnLowerShelf { get; set; }

    /// Telegram InformReagentRack data takes precedence over Settings, as long as setting UpperReagentRackType_Force or LowerReagentRackType_Force.
    public bool UpperReagentRackTypeUpdated { get; set; }
    public bool LowerReagentRackTypeUpdated { get; set; }

    /// RackType on Reagentside. Set by Settings or Telegram InformReagentRack.
    public Series1Rack UpperReagentRackType { get; set; }
    /// RackType on Reagentside. Set by Settings or Telegram InformReagentRack.
    public Series1Rack LowerReagentRackType { get; set; }

    /// <summary>
    /// Locks, light, jam, removable tray and rack types are not compared. The shelf loop uses this
    /// instance's MaxTrays, so the result can differ depending on which hotel the call is made on.
    /// </summary>
    public bool IsTrayStateEqual(SampleHotel other)
    {
      if (DoorOpen != other.DoorOpen)
        return false;
      if (IsLargeHotel)
        for (int ii = 1; ii <= MaxTrays; ii++)
        {
          if (_trayLoaded[ii] != other.TrayLoaded[ii])
            return false;
        }
      if (UpperTrayLoaded != other.UpperTrayLoaded ||
        LowerTrayLoaded != other.LowerTrayLoaded)
        return false;
      if (CurrentFloor != other.CurrentFloor)
        return false;
      if (SimulateBreakIntoHotelAtNextMove != other.SimulateBreakIntoHotelAtNextMove)
        return false;
      return true;
    }

    /// <summary>
    /// The shelf flags are copied only when this hotel is large and only for indices 1..MaxTrays;
    /// other shelves of the target keep their values.
    /// </summary>
    public void CopyTrayStateTo(SampleHotel other)
    {
      other.DoorOpen = DoorOpen;
      if (IsLargeHotel)
        for (int ii = 1; ii <= MaxTrays; ii++)
          other.TrayLoaded[ii] = TrayLoaded[ii];
      other.UpperTrayLoaded = UpperTrayLoaded;
      other.LowerTrayLoaded = LowerTrayLoaded;
      other.CurrentFloor = CurrentFloor;
      other.SimulateBreakIntoHotelAtNextMove = SimulateBreakIntoHotelAtNextMove;
    }
  }
}
