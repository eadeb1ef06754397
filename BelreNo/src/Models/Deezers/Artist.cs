/*
 * Converts an ArtistResponse into the app's Artist model, copying every field the model declares.
 * Creator declares no members.
 */
using System;
using BelreNo.Services.APIDeezer;
using ArtistResponse = BelreNo.Models.Deezers.Artist;

namespace BelreNo.Models.Deezers
{
    public class Artist
    {
        public long Id { get; set; }
        public string Link { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Picture fields default to the local placeholder image name, which is kept when the
        /// artist is built without a response or from a null one.
        /// </summary>
        public string Picture { get; set; } = "ic_default_player";
        public string PictureBig { get; set; } = "ic_default_player";
        public string PictureMedium { get; set; } = "ic_default_player";
        public string PictureSmall { get; set; } = "ic_default_player";
        public string PictureXl { get; set; } = "ic_default_player";
        public string Tracklist { get; set; }
        public string Type { get; set; }
        public Artist()
        {

        }
        public Artist(ArtistResponse artist)
        {
            // Null is accepted here, and Album and Track pass their nested artist straight in.
            // With null the result has Id 0, a null Name and placeholder pictures.
            if (artist != null)
            {
                Id = artist.Id;
                Link = artist.Link;
                Name = artist.Name;
                Picture = artist.Picture;
                PictureBig = artist.PictureBig;
                PictureMedium = artist.PictureMedium;
                PictureSmall = artist.PictureSmall;
                PictureXl = artist.PictureXl;
                Tracklist = artist.Tracklist;
                Type = artist.Type;
            }

        }
    }


    public class Creator
    {
        public Creator()
        {
        }
    }

}
