namespace Solrenia.Core.RDPClient.Enums
{
    /// <summary>
    /// What the capture form is taking; DriverID shows the driver's name, GDPRConsentForm hides the
    /// expiry date.
    /// </summary>
    public enum ScannerControlModeEnum
    {
        Normal = 0,
        DriverID = 1,
        GDPRConsentForm = 2
    }
}
