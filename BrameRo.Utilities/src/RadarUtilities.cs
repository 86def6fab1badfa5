/*
 * Declares the contour level modes and the callback signatures that report contour progress, radar
 * file events carrying paths, header and group, and radar processing progress.
 */
namespace BrameRo.Utilities
{
    public enum ContourMode
    {
        None,
        Low,
        MediumLow,
        Medium,
        MediumHigh,
        High,
        Custom,
        Solid,
        Lightning
    }

    public delegate void ContourProgressEventHandler(ContourUtility contour, float percentComplete);

    public delegate void RadarEventHandler(string inputFile, string outputFile, RadarHeader radarHeader, string addToGroup);

    public delegate void RadarProgressHandler(RadarProcessor radProc, float percentComplete);
}
