/*
 * Holds public state only: two bool flags starting false, three strings and six OTTMethod fields,
 * with no behavior.
 */
namespace BelreNo
{
    public class OTTService
    {
      
        public bool IsMuted = false, IsLouded = false;
        public OTTMethod OnCallReceived, OnCallDeclined, OnCallEnded, ClearAll, Mute, LoudSpeaker;

        public string SessionId, Receiver, Sender;

        public OTTService()
        {
        }
    }
}
