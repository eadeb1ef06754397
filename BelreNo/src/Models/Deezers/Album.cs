/*
 * Holds an album in the app's own form, built either empty or from an AlbumResponse from the music
 * service. Only the id, artist, cover images, title, tracklist and type are copied. The other
 * properties keep their defaults until set directly.
 */
using System;
using System.Collections.Generic;
using BelreNo.Services.APIDeezer;
using AlbumResponse = BelreNo.Models.Deezers.Album;

namespace BelreNo.Models.Deezers
{
    public class Album
    {
        public long Id { get; set; }
        public Artist Artist { get; set; }
        public bool Available { get; set; }
        public List<Contributor> Contributors { get; set; }
        /// <summary>
        /// Each cover property starts as the local placeholder image name. That default survives
        /// only with the parameterless constructor or a null response. A copied response value
        /// replaces it, even when that value is null.
        /// </summary>
        public string Cover { get; set; } = "ic_default_player";
        public string CoverBig { get; set; } = "ic_default_player";
        public string CoverMedium { get; set; } = "ic_default_player";
        public string CoverSmall { get; set; } = "ic_default_player";
        public string CoverXl { get; set; } = "ic_default_player";
        public long Duration { get; set; }
        public bool ExplicitLyrics { get; set; }
        public long Fans { get; set; }
        public long GenreId { get; set; }
        public Genre Genres { get; set; }
        public string Label { get; set; }
        public string Link { get; set; }
        public long NbTracks { get; set; }
        public long Rating { get; set; }
        public string RecordType { get; set; }
        public string ReleaseDate { get; set; }
        public string Share { get; set; }
        public string Title { get; set; }
        public string Tracklist { get; set; }
        public Track Tracks { get; set; }
        public string Upc { get; set; }
        public long Timestamp { get; set; }
        public string Type { get; set; }
        public Album()
        {

        }

        /// <summary>
        /// A null response leaves every property at its default. Otherwise the artist is always
        /// wrapped, so Artist is non-null even when album.Artist is null; in that case it holds Id
        /// 0 and the placeholder pictures.
        /// </summary>
        public Album(AlbumResponse album)
        {
            if (album != null)
            {
                Id = album.Id;
                Artist = new Artist(album.Artist);
                Cover = album.Cover;
                CoverBig = album.CoverBig;
                CoverMedium = album.CoverMedium;
                CoverSmall = album.CoverSmall;
                CoverXl = album.CoverXl;
                Title = album.Title;
                Tracklist = album.Tracklist;
                Type = album.Type;
            }
        }


    }
}
