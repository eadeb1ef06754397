/*
 * Read-only wrapper over an email or social detail model. It exposes the model's fields for
 * binding and falls back to null or false when no model was supplied.
 */
namespace BelreNo.ViewModels
{
    public class EmailAndSocialDetailViewModel
    {
        private readonly Models.EmailAndSocialDetailModel email;

        public string Id => email?.Id;
        public string Name => email?.Name;
        public string Password => IsSecured ? "vendor.example - Alex" : string.Empty;
        public bool IsSecured => email?.IsSecured ?? false;
        public bool Status => email?.Status ?? false;
        /// <summary>
        /// With no model, the null comparison is false and the check short-circuits. It is true
        /// only for a model whose Status is false and whose Id is non-empty.
        /// </summary>
        public bool IsNotVerified => (email?.Status == false) && !email.Id.IsEmpty();
        public EmailAndSocialDetailViewModel()
        {
        }

        public EmailAndSocialDetailViewModel(Models.EmailAndSocialDetailModel email)
        {
            this.email = email;
        }
    }
}
