/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
namespace BelreNo.Utils
{
    public class AuthenticationState
    {
        public AuthenticationState()
        {
        }
    }
}
