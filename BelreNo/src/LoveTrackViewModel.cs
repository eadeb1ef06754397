/*
 * Pairs a playlist id (default zero) with an initially empty track-id list.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class LoveTrackViewModel
    {
        public long IdPlaylist { get; set; } = 0;
        public List<long> ListTrackId { get; set; } = new List<long>();
    }
}
