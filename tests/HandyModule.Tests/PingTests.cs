/*
 * Tests the ping helper against loopback, an unresolvable name and an empty result. Success needs
 * at least one reply. A host:port string resolves to its address part. A name that does not
 * resolve yields a null address and a failed result, not an exception.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class PingTests
    {
        [Fact]
        public void PingsLoopbackFourTimes()
        {
            PingResult result = PingHelper.PingHost("127.0.0.1", waitTime: 2000);
            Assert.True(result.Status);
            // Four replies means PingHost sends four echo requests when no count is given.
            Assert.Equal(4, result.PingReplyList.Count);
            Assert.True(result.Min <= result.Average && result.Average <= result.Max);
            Assert.StartsWith("Success : Min = ", result.ToString());
        }

        [Fact]
        public void HostWithPortIsTakenAsTheAddress()
        {
            Assert.Equal("127.0.0.1", PingHelper.GetIpFromHost("127.0.0.1:8080").ToString());
        }

        [Fact]
        public void NameThatDoesNotResolveGivesAFailedResult()
        {
            Assert.Null(PingHelper.GetIpFromHost("no-such-host.invalid"));
            Assert.False(PingHelper.PingHost("no-such-host.invalid").Status);
        }

        [Fact]
        public void ResultWithNoReplyIsNoSuccess()
        {
            var result = new PingResult();
            // Reflection sets an empty reply list, modelling a ping where nothing came back.
            typeof(PingResult).GetProperty("PingReplyList").SetValue(result, new List<PingReply>());
            Assert.False(result.Status);
            Assert.StartsWith("Error : ", result.ToString());
        }
    }
}
