/*
 * State of the music player.
 */
namespace BelreNo.Enums
{
    public enum PlayerStatus
    {
        Stopped,
        Loaded,
        Playing,
        Paused,
        Finish,
        Failed
    }
}
