namespace BelreNo.ViewModels
{
    /// <summary>
    /// One input of a form: its text and the flag of its check, both bound by the form.
    /// </summary>
    public class MandatoryField : BaseModel
    {
        private string name;
        private bool isValid;

        public string Name { get => name; set => SetProperty(ref name, value); }
        public bool IsValid { get => isValid; set => SetProperty(ref isValid, value); }
    }
}
