using System;
using BelreNo;
using Xunit;

namespace BelreNo.Tests
{
    public class DateTimeHelperTests
    {
        [Fact]
        public void UnixEpochRoundTrips()
        {
            var utc = new DateTime(2024, 3, 1, 12, 30, 0, DateTimeKind.Utc);
            Assert.Equal(1709296200L, utc.ToUnixEpoch());
            Assert.Equal(utc, 1709296200L.ToDateTime().ToUniversalTime());
        }
    }
}
