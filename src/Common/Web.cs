/*
 * Reports network availability and a text summary of traffic counters on the first network
 * interface.
 */
using System.Net.NetworkInformation;

namespace nTrackAnnotator.Common
{
    public static class Web
    {
        public static bool IsNetworkAvailable()
        {            
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static string GetNetworkInfo()
        {
            // Uses whichever interface the list gives first and throws if there is none; bytes
            // times 8 over 1024 uses integer division, e.g. 2048 bytes gives 16.
            IPv4InterfaceStatistics stats = NetworkInterface.GetAllNetworkInterfaces()[0].GetIPv4Statistics();
            // Cumulative kilobits since the interface started, not rates.
            long sent = stats.BytesSent * 8 / 1024; // Kbps
            long received = stats.BytesReceived * 8 / 1024; // Kbps

            return "Network Activity"
             + "\nSent: " + sent + "Kbps"
             + "\nReceived: " + received + "Kbps";
        }
    }
}
