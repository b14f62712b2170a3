namespace ZenreVex.Integration
{
    /// <summary>
    /// PokerMaster body packet
    /// </summary>
    public class PokerMasterBodyPacketIntegratedMessage
    {
        /// <summary>
        /// Handle proccess window
        /// </summary>
        public int WindowHandle { get; set; }

        /// <summary>
        /// baseCmd
        /// </summary>
        public int Cmd { get; set; }

        /// <summary>
        /// data
        /// </summary>
        public string Base64Data { get; set; }
    }
}
