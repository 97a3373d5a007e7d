/*
 * Adapts a heat-map data source into cells the heat-map view can draw. For each position it loads
 * the cell and the cell of the reversed pairing. It sets corner marks from curve markers and from
 * blocking that differs from the reverse pairing. The result is wrapped in a CellData that shares
 * the name and metadata providers, and the color parameters are built from both cells.
 */
using System.Windows;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  internal class HeatMapToCellData : ICellDataGrid<HeatMapColorByParameters, HeatMapCellOutlineType>
  {
    public HeatMapToCellData(IHeatMapDataSource source, IAntibodyNameProvider nameRetriever, IInteractionMetadataProvider metadataProvider, IInteractionMetadataProvider tooltipMetadataProvider)
    {
      Source = source;
      NameRetriever = nameRetriever;
      MetadataProvider = metadataProvider;
      TooltipMetadataProvider = tooltipMetadataProvider;
    }

    /// <summary>
    /// The mode is fixed to BlockingCharacteristics, which BlockingTypeColorPalette requires.
    /// </summary>
    private HeatMapColorByExtractor ColorExtractor { get; } = new HeatMapColorByExtractor {Mode = HeatMapColorByMode.BlockingCharacteristics};

    /// <summary>
    /// Grid dimensions come straight from the source, so GetData expects x and y within them.
    /// </summary>
    public int Width => Source.Width;
    public int Height=> Source.Height;
    
    public IHeatMapDataSource Source { get; }
    public IAntibodyNameProvider NameRetriever { get; }
    public IInteractionMetadataProvider MetadataProvider { get; }
    public IInteractionMetadataProvider TooltipMetadataProvider { get; }

    public ICellData<HeatMapColorByParameters, HeatMapCellOutlineType> GetData(int x, int y)
    {
      IHeatMapCellData cellData = Source.GetCellData(x, y);
      IHeatMapDataSource source = Source;
      // The reverse pairing may be absent. In that case it counts as NoData in the comparison
      // below.
      IHeatMapCellData partnerCellData = source.GetCellData(cellData.Interaction.InteractionIdentifier.Reversed);
      Interaction current = cellData.Interaction;
      // A null marker list or null name list counts as no markers, because a null count compares
      // false against zero.
      bool hasMarkers = current?.Markers?.AssignedCurveMarkerNames()?.Count > 0;
      CellMarkingTypes mark = CellMarkingTypes.None;
      if(hasMarkers)
      {
        mark = mark | CellMarkingTypes.SquareCorners;
      }

      // A triangle marks a cell whose blocking differs from its reverse pairing. A missing partner
      // matches only when this cell is also NoData.
      if(current.Blocking != (partnerCellData?.Interaction?.Blocking ?? EpitopeBinningBlockResponse.NoData))
      {
        mark = mark | CellMarkingTypes.TriangleInCorner;
      }

      // Each call builds a new CellData, so marks and color parameters reflect the source at the
      // time of the call.
      return 
        new CellData(
          current, 
          NameRetriever,
          MetadataProvider,
          TooltipMetadataProvider,
          mark,
          ColorExtractor.GetParameters(cellData, partnerCellData),
          current.First == current.Second ? HeatMapCellOutlineType.Thick : HeatMapCellOutlineType.Line
          );
    }
  }
}
