/*
 * What the user chose in a tutorial step.
 */
namespace BelreNo.Pages.Dashboard.Popups
{
    public enum StepCondition
    {
        Next,
        Exit
    }
}
