namespace BelreNo.ViewModels.Account
{
    public class ImageInfoModel
    {
    }
}
