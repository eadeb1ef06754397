/*
 * Lists a contributor's name, links, pictures, radio flag and role. The constructor reads nothing
 * from the response, so every property stays null or false until set directly.
 */
using BelreNo.Services.APIDeezer;
using ContributorResponse = BelreNo.Models.Deezers.Contributor;

namespace BelreNo.Models.Deezers
{
    public class Contributor
    {
        public string Link { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        public string PictureBig { get; set; }
        public string PictureMedium { get; set; }
        public string PictureSmall { get; set; }
        public string PictureXl { get; set; }
        public bool Radio { get; set; }
        public string Role { get; set; }
        public string Share { get; set; }
        public string Tracklist { get; set; }
        public Contributor(ContributorResponse response)
        {

        }
    }
}
