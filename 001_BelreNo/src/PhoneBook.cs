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

        public ImageSource  Thumbnail
        {
            get
            {
                if ( Device.RuntimePlatform == "Android" )
                {
                    if ( Data != null )
                    {
                        try
                        {
                            var imageSource = ImageSource.FromStream(() => new MemoryStream(Data));
                            return imageSource;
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
                else
                {
                    if (IOSData != null)
                    {
                        try
                        {
                            var imageSource = ImageSource.FromStream(() => IOSData);
                            return imageSource;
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
