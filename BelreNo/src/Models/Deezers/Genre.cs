/*
 * Genre has no members, and its constructor ignores the response it is given.
 */
using BelreNo.Services.APIDeezer;
using GenreResponse = BelreNo.Models.Deezers.Genre;

namespace BelreNo.Models.Deezers
{
    public class Genre
    {

        public Genre(GenreResponse genre)
        {
        }
    }

}
