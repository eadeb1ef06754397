/*
 * Turns one of three paged service responses into a list of app models. It fills only the list
 * that matches the response type and leaves the other two null.
 */
using System.Collections.Generic;
using System.Linq;
using BelreNo.Services.APIDeezer;

namespace BelreNo.Models.Deezers
{
    public class BaseDeezer
    {
        public List<Track> DataTrack { get; set; }
        public List<Album> DataAlbum { get; set; }
        public List<Playlist> DataPlaylist { get; set; }
        public string Next { get; set; }
        public long? Total { get; set; }

        public BaseDeezer(BaseAlbumResponse response)
        {
            // response and response.Data must be non-null. Each item becomes an Album through its
            // converting constructor. Next stays null here, because only the track constructor
            // copies it.
            DataAlbum = response.Data.Select(x => new Album(x)).ToList();
            Total = (long?)response.Total;
        }        

        public BaseDeezer(BaseTrackResponse response)
        {
            DataTrack = response.Data.Select(x => new Track(x)).ToList();
            Next = response.Next;
            Total = response.Total;
        }

        public BaseDeezer(BasePlaylistResponse response)
        {
            DataPlaylist = response.Data.Select(x => new Playlist(x)).ToList();
            Total = (long?)response.Total;
        }
    }
}
