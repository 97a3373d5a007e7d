namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
    /// <summary>
    /// The three thumbnail modes are for thumbnail charts only.
    /// </summary>
    public enum AxisScaleMode
    {
        Automatic,
        Manual,
        ThumbnailsIndividual, //Same as Automatic but no possibility to apply axis increment
        ThumbnailsSame, //Same as the previous but the scale is the same for all thumbnails
        ThumbnailsManual, //MinMax fixed, no possibility of change
    }
}
