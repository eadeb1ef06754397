/*
 * The search box of the platform toolbar, resolved through DependencyService as
 * App.ProductSearchHelper.
 */
using System;

namespace BelreNo
{
    public interface IProductSearchHelper
    {
        Action CancelAction { get; set; }

        void Init();
        void Init(object page, string seachtext = "");
        void ShowSearchButton(bool show);
        void SetMainCallPage(bool mode, string title = "");
        string GetSearchText();
    }
}
