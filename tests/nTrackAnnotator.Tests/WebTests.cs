/*
 * Checks Web against the machine: the network status must match
 * NetworkInterface.GetIsNetworkAvailable, and the activity text must give whole-number Kbps for
 * sent and received.
 */
using nTrackAnnotator.Common;
using System.Net.NetworkInformation;
using Xunit;

namespace nTrackAnnotator.Tests
{
    public class WebTests
    {
        [Fact]
        public void NetworkStatusIsReadFromTheMachine()
        {
            Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), Web.IsNetworkAvailable());
            Assert.Matches(@"^Network Activity\nSent: \d+Kbps\nReceived: \d+Kbps$", Web.GetNetworkInfo());
        }
    }
}
