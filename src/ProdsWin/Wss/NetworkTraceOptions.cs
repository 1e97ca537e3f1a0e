/*
 * Options for a network trace: the product short name decides every flag, and IsPcapCmd holds for
 * the SEP agent, WSS agent and WSS blade, so WSS cloud and other names skip the PCAP steps.
 */
using Diag.Collect.LogProd;

namespace Diag.Collect.Products.Win.Wss
{
    public class NetworkTraceOptions
    {
        public ProductName.ProductShortName ShortName { get; set; }
        public string Purpose { get; set; }
        /// <summary>
        /// NetworkTrace uses this both as the executable for the PCAP-path command and as the
        /// folder of smc.exe.
        /// </summary>
        public string ExeFile { get; set; }
        public bool IsSepAgent => ShortName == ProductName.ProductShortName.SepAgent;
        public bool IsWssAgent => ShortName == ProductName.ProductShortName.Wss;
        public bool IsWssBlade => ShortName == ProductName.ProductShortName.WssBlade;
        public bool IsWssCloud => ShortName == ProductName.ProductShortName.WssCloud;
        public bool IsPcapCmd => IsSepAgent || IsWssAgent || IsWssBlade;
    }
}
