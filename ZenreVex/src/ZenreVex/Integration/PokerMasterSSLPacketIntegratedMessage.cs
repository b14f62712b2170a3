namespace ZenreVex.Integration
{
    /// <summary>
    /// PokerMaster ssl packet
    /// </summary>
    public class PokerMasterSSLPacketIntegratedMessage
    {
        /// <summary>
        /// Handle proccess window
        /// </summary>
        public int WindowHandle { get; set; }

        /// <summary>
        /// data
        /// </summary>
        public string Base64Data { get; set; }
    }
}
