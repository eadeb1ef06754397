using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseFrame : Frame
    {
        public float ShadowRadius { get; set; } = 1f;
    }
}
