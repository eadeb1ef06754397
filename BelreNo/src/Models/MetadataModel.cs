/*
 * Carries the title, artist and duration of a media item, all as unparsed strings.
 */
namespace BelreNo.Models
{
    public class MetadataModel
    {
        public string Title
        {
            get;
            set;
        }
        public string Artist
        {
            get;
            set;
        }
        public string Duration
        {
            get;
            set;
        }
    }
}
