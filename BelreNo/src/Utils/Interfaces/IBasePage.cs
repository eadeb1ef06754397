/*
 * What a view model asks of its page: show and hide the loading state, and show an error with a
 * retry action or a message.
 */
using System;
using System.Threading.Tasks;

namespace BelreNo.Utils.Interfaces
{
    public interface IBasePage
    {
        Task StartLoading();
        Task StopLoading();
        Task ShowError(Action retryAction);
        Task ShowError(string message);
    }
}
