/*
 * Makes a random dotted-quad address string on each call.
 */
using System;
using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace BelreNo.Helpers
{
    public class IPHelper
    {
        public static string GetRandomIpAddress()
        {
            Random r = new Random();
            // Upper bounds are exclusive, so the first octet is 1–254 and the rest are 0–254.
            return string.Format("{0}.{1}.{2}.{3}", r.Next(1, 255), r.Next(0, 255), r.Next(0, 255), r.Next(0, 255));
        }
    }
}
