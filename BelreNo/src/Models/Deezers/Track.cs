/*
 * Builds the app's Track from a TrackResponse, nesting converted Album and Artist objects. TimeAdd
 * and Timestamp are never copied and stay 0.
 */
using System;
using BelreNo.Services.APIDeezer;

namespace BelreNo.Models.Deezers
{
    public class Track
    {
        public long Id { get; set; }
        public Album Album { get; set; }
        public Artist Artist { get; set; }
        public long Duration { get; set; }
        public bool ExplicitLyrics { get; set; }
        public string Link { get; set; }
        public string Preview { get; set; }
        public long Rank { get; set; }
        public bool Readable { get; set; }
        public long TimeAdd { get; set; }
        public string Title { get; set; }
        public string TitleShort { get; set; }
        public string TitleVersion { get; set; }
        public string Type { get; set; }
        public long Timestamp { get; set; }
        public Track()
        {

        }

        /// <summary>
        /// For a non-null track, Album and Artist are always constructed, so track.Album.Cover can
        /// be read without a null check. A missing nested album yields placeholder covers and Id 0.
        /// A null track leaves Album and Artist null.
        /// </summary>
        public Track(TrackResponse track)
        {
            if (track != null)
            {
                Id = track.Id;
                Album = new Album(track.Album);
                Artist = new Artist(track.Artist);
                Duration = track.Duration;
                ExplicitLyrics = track.ExplicitLyrics;
                Link = track.Link;
                Preview = track.Preview;
                Rank = track.Rank;
                Readable = track.Readable;
                Title = track.Title;
                TitleShort = track.TitleShort;
                TitleVersion = track.TitleVersion;
                Type = track.Type;
            }

        }
    }

}
