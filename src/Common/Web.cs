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
            // The totals are always zero, so these values are cumulative bytes since the interface
            // started, not rates.
            long sent = 0, recievd = 0;
            int totSnt = 0, totRecvd = 0;

            // Only the first interface is read; throws when the machine has none.
            IPv4InterfaceStatistics stats = NetworkInterface.GetAllNetworkInterfaces()[0].GetIPv4Statistics();
            sent = (stats.BytesSent - totSnt) * 8 / 1024; // Kbps
            recievd = (stats.BytesReceived - totRecvd) * 8 / 1024; // Kbps

            return "Network Activity"
             + "\nSent: " + sent + "Kbps"
             + "\nReceived: " + recievd + "Kbps";
        }
    }
}
