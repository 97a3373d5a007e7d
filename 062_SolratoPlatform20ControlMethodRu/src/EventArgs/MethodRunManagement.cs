/*
 * Enumerations carried in method-run event data. For concentration units, the EnumDescription
 * attribute holds the unit text, such as µg/mL for ug_per_ml.
 */
namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
  public enum BurstReason
  {
    Started,
    Ready
  }

  public enum DataPrecision
  {
    FloatingPoint,
    FixedPointInteger
  }

  public enum DipReadLocation
  {
    StartOfRun,
    DuringCycle,
    AfterCycle
  }
  
  public enum MethodRunConcentrationUnit
  {
    /// <summary>
    /// The only unit without an EnumDescription, so no unit text is attached to it.
    /// </summary>
    None,
    [EnumDescription("µM")]
    uM,
    [EnumDescription("µg/mL")]
    ug_per_ml,
    [EnumDescription("g/L")]
    g_per_l,
    [EnumDescription("ng/mL")]
    ng_per_ml,
    [EnumDescription("mM")]
    mM,
    [EnumDescription("nM")]
    nM,
    [EnumDescription("mg/mL")]
    mg_per_ml,
    [EnumDescription("M")]
    M,
    [EnumDescription("pM")]
    pM,
    [EnumDescription("pg/mL")]
    pg_per_ml,
    [EnumDescription("Unit")]
    Unit,
    [EnumDescription("%")]
    Percent,
    [EnumDescription("VP/mL")]
    vp_per_ml,
    [EnumDescription("Cells/mL")]
    cells_per_ml
  }
}
