/*
 * Builds the app's Playlist from a PlaylistResponse, copying its id, picture URLs, title,
 * tracklist and type. Unlike Album and Artist, it has no parameterless constructor and no
 * placeholder pictures, so the pictures stay null when the response is null.
 */
using System;
using BelreNo.Services.APIDeezer;

namespace BelreNo.Models.Deezers
{
    public class Playlist
    {
        public long Id { get; set; }
        public string Checksum { get; set; }
        public bool Collaborative { get; set; }
        public string CreationDate { get; set; }
        /// <summary>
        /// The constructor never sets Creator, so it stays null.
        /// </summary>
        public Creator Creator { get; set; }
        public long Duration { get; set; }
        public long Fans { get; set; }
        public bool IsLovedTrack { get; set; }
        public string Link { get; set; }
        public long NbTracks { get; set; }
        public string Picture { get; set; }
        public string PictureBig { get; set; }
        public string PictureMedium { get; set; }
        public string PictureSmall { get; set; }
        public string PictureXl { get; set; }
        public bool Public { get; set; }
        public long Rating { get; set; }
        public long TimeAdd { get; set; }
        public long TimeMod { get; set; }
        public string Title { get; set; }
        public string Tracklist { get; set; }
        public string Type { get; set; }

        public Playlist(PlaylistResponse response)
        {
            // A null response still yields an object, holding Id 0, null strings and false flags.
            // For any response, fields not copied below, such as counts, dates and the public
            // flag, keep those defaults.
            if (response != null)
            {
                Id = response.Id;                
                Picture = response.Picture;
                PictureBig = response.PictureBig;
                PictureMedium = response.PictureMedium;
                PictureSmall = response.PictureSmall;
                PictureXl = response.PictureXl;                
                Title = response.Title;
                Tracklist = response.Tracklist;
                Type = response.Type;
            }
        }
    }


}
