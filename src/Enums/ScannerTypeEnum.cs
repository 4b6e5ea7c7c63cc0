namespace Solrenia.Core.RDPClient.Enums
{
    /// <summary>
    /// Kind of capture device a CameraScannerSetting belongs to.
    /// </summary>
    public enum ScannerTypeEnum
    {
        CameraScanner = 0,
        WiaScanner = 1
    }
}
