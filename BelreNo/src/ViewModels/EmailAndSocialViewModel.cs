/*
 * Holds the Twitter, Facebook, Google and email detail models for binding, and each setter raises
 * a change notice under the property's name. The parameterless constructor leaves four empty
 * models, while the other copies from an EmailAndSocialModel only the entries that are not null.
 */
using BelreNo.Models;
namespace BelreNo.ViewModels
{
    public class EmailAndSocialViewModel : BaseViewModel
    {
        /// <summary>
        /// All four fields start as new empty models, so bound views never read a null entry unless
        /// a setter assigns one.
        /// </summary>
        EmailAndSocialDetailModel twitter = new EmailAndSocialDetailModel();
        EmailAndSocialDetailModel facebook = new EmailAndSocialDetailModel();
        EmailAndSocialDetailModel google = new EmailAndSocialDetailModel();
        EmailAndSocialDetailModel email = new EmailAndSocialDetailModel();

        public EmailAndSocialDetailModel Twitter
        {
            get
            {
                return twitter;
            }
            set
            {
                twitter = value;
                OnPropertyChanged("Twitter");
            }
        }
        public EmailAndSocialDetailModel Facebook
        {
            get
            {
                return facebook;
            }
            set
            {
                facebook = value;
                OnPropertyChanged("Facebook");
            }
        }
        public EmailAndSocialDetailModel Google
        {
            get
            {
                return google;
            }
            set
            {
                google = value;
                OnPropertyChanged("Google");
            }
        }
        public EmailAndSocialDetailModel Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }

        public EmailAndSocialViewModel()
        {
        }

        /// <summary>
        /// The argument itself must not be null. A null entry in it keeps the default empty model
        /// instead of replacing it, and each entry that is assigned raises its change notice.
        /// </summary>
        public EmailAndSocialViewModel(EmailAndSocialModel emailAndSocialModel)
        {
            if (emailAndSocialModel.Twitter != null)
            {
                Twitter = emailAndSocialModel.Twitter;
            }
            if (emailAndSocialModel.Facebook != null)
            {
                Facebook = emailAndSocialModel.Facebook;
            }
            if (emailAndSocialModel.Google != null)
            {
                Google = emailAndSocialModel.Google;
            }
            if (emailAndSocialModel.Email != null)
            {
                Email = emailAndSocialModel.Email;
            }
        }

    }
}
