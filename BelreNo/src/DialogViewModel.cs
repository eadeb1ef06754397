/*
 * Empty view model with only a parameterless constructor and no state.
 */
namespace BelreNo
{
    public class DialogViewModel
    {
        public DialogViewModel()
        {
        }
    }
}
