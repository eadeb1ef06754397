/*
 * Adds continuation helpers for tasks. OnSuccess runs a callback with a task's result and filters
 * out null results and APIResponse values whose Status is false. OnError runs a callback with a
 * faulted task's AggregateException. Both return the continuation task, so they can be chained.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace BelreNo
{
    public static class TaskHelper
    {
        #region Task Extension

        public static Task OnSuccess<TModel>(this Task<TModel> task, Action<TModel> action, bool byPassNullResult = false, bool byPassApiResponseFalse = false)
        {
            // Returns the continuation rather than a result task; an exception thrown inside it,
            // from the action or from reading Result, faults that continuation, so an OnError
            // chained after it receives the exception. This code does not move the callback onto
            // the main thread.
            return task.ContinueWith((taskModel) =>
                                     {
                                         // success
                                         if (taskModel.IsCompleted)
                                         {
                                             // For APIResponse, a false Status skips the action
                                             // unless byPassApiResponseFalse is set; the server
                                             // message is toasted only when it is non-empty.
                                             if (typeof(TModel) == typeof(APIResponse))
                                             {
                                                 var apiResponse = task.Result as APIResponse;
                                                 if (apiResponse.Status || byPassApiResponseFalse)
                                                 {
                                                     action(task.Result);
                                                 }
                                                 else
                                                 {
                                                     if (!StringHelpers.IsEmpty(apiResponse.Message))
                                                     {
                                                         App.Toast.SendToast(apiResponse.Message);
                                                     }
                                                 }
                                             }
                                             else
                                             {
                                                 // For other types a null result skips the action
                                                 // unless byPassNullResult is set; for example, a
                                                 // Task<string> that yields null calls nothing under
                                                 // the default flags.
                                                 if (task.Result == null)
                                                 {
                                                     if (byPassNullResult)
                                                     {
                                                         action(task.Result);
                                                     }
                                                 }
                                                 else
                                                 {
                                                     action(task.Result);
                                                 }
                                             }
                                         }
                                     });
        }

        public static Task OnError(this Task task, Action<AggregateException> action)
        {
            // The action receives task.Exception, the AggregateException wrapping the antecedent's
            // errors; for a task that is not faulted, the continuation finishes without calling
            // it.
            return task.ContinueWith((taskModel) =>
                                     {
                                         // error
                                         if (taskModel.IsFaulted)
                                         {
                                             action(task.Exception);
                                         }
                                     });
        }

        #endregion
    }
}
