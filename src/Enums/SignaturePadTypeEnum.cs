namespace Solrenia.Core.RDPClient.Enums
{
    /// <summary>
    /// Topaz pad models: the wired LBK462 and the wireless LBK750SE.
    /// </summary>
    public enum SignaturePadTypeEnum
    {
        None = 0,
        T_LBK462_HSB_R = 1,
        T_LBK750SE_WFB1_R = 2
    }
}
