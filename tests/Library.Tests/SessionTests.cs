using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client.Events;
using Xunit;

namespace Library.Tests
{
    public class SessionTests
    {
        [Fact]
        public void LogInReachesTheServerAndRaisesLoginSuccess()
        {
            using (var host = new TestHost())
            {
                host.LogIn();

                Assert.True(host.State.IsLoggedIn);
                Assert.Equal("Pilot", host.State.MyPlayer.Name);
                Assert.Equal(TestHost.ShipId, host.State.MyShip.ID);
                Assert.NotNull(host.Last<LoginSuccessEventArgs>());
                Assert.Single(host.Events.OfType<ShowUrlEventArgs>());
                Assert.NotNull(host.State.MyAccount);
            }
        }
    }
}
