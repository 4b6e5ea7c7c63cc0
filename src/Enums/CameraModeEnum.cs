namespace Solrenia.Core.RDPClient.Enums
{
    /// <summary>
    /// State of ScannerControl's camera.
    /// </summary>
    public enum CameraModeEnum
    {
        NotSet = 0,
        Initialising = 1,
        Monitoring = 2,
        Capturing = 3,
        Captured = 4,
        DisplayingLoadedImage = 5
    }
}
