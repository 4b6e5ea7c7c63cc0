namespace Solrenia.Core.RDPClient.Enums
{
    /// <summary>
    /// Unit of an ID expiry period.
    /// </summary>
    public enum PeriodTypeEnum
    {
        Days = 0,
        Weeks = 1,
        Months = 2,
        Years = 3
    }
}
