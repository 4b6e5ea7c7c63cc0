namespace Solrenia.Core.RDPClient.Enums
{
    /// <summary>
    /// Kinds of message on the channel: requests from the server (Capture..., Cancel, Startup,
    /// ClearSignature) and replies from the client (Send...).
    /// </summary>
    public enum MessageTypeEnum
    {
        Startup = 0,
        CaptureID = 1,
        CaptureDriverID = 2,
        CaptureAttachment = 3,
        CaptureSignature = 4,
        ClearSignature = 5,
        Cancel = 6,
        SendID = 7,
        SendDriverID = 8,
        SendAttachment = 9,
        SendSignature = 10,
        SendCancel = 11
    }
}
