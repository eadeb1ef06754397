/*
 * Extension methods convert a DateTime to whole seconds since the Unix epoch and back; fractional
 * seconds are truncated, and the reverse conversion returns local time.
 */
using System;

namespace BelreNo
{
    public static class DateTimeHelper
    {
        static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);


        public static long ToUnixEpoch(this DateTime dateTime)
           => (long)(dateTime.ToUniversalTime().Subtract(UnixEpoch)).TotalSeconds;

        public static DateTime ToDateTime(this long unixTime)
            => UnixEpoch.AddSeconds(unixTime).ToLocalTime();
    }

}
