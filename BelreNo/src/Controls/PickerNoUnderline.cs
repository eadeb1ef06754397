/*
 * Picker drawn without the native underline; it is the borderless picker under the name the loan
 * pages use.
 */
namespace BelreNo.Controls
{
    public class PickerNoUnderline : BorderlessPicker
    {
    }
}
