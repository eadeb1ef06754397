/*
 * Holds one contact's id, display name and phone number for Json.NET, plus raw image data kept out
 * of JSON. Thumbnail picks an image per platform: Android wraps the Data bytes, and other
 * platforms read the IOSData stream into a cached array. Either path falls back to the bundled
 * "user" image when the data is null or building the source throws.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using Xamarin.Forms;

namespace BelreNo
{
    public class PhoneBook
    {
        public PhoneBook()
        {
        }

        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string PhoneNumber { get; set; }

        [JsonIgnore]
        public byte[] Data { get; set; }

        [JsonIgnore]
        public Stream IOSData { get; set; }

        private byte[] iosBytes;
        private Stream iosBytesSource;

        /// <summary>
        /// Reading drains the stream, so the bytes are copied once per distinct IOSData reference
        /// and reused on later Thumbnail reads. Assigning a new stream triggers a fresh copy.
        /// </summary>
        private byte[] GetIOSBytes()
        {
            if (iosBytesSource != IOSData)
            {
                using (var copy = new MemoryStream())
                {
                    IOSData.CopyTo(copy);
                    iosBytes = copy.ToArray();
                }
                iosBytesSource = IOSData;
            }
            return iosBytes;
        }

        public ImageSource  Thumbnail
        {
            get
            {
                if ( Device.RuntimePlatform == Device.Android )
                {
                    if ( Data != null )
                    {
                        try
                        {
                            // The factory builds a new MemoryStream on each call, so the image
                            // source can be loaded repeatedly.
                            return ImageSource.FromStream(() => new MemoryStream(Data));
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLineError(ex, false);
                            // The string converts implicitly to a file image source.
                            return "user";
                        }
                        
                    }
                    else
                    {
                        return "user";
                    }
                }
                else
                {
                    if (IOSData != null)
                    {
                        try
                        {
                            var bytes = GetIOSBytes();
                            return ImageSource.FromStream(() => new MemoryStream(bytes));
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLineError(ex, false);
                            return "user";
                        }
                    }
                    else
                    {
                        return "user";
                    }
                }
            }
        }
    }
}
