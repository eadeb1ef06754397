/*
 * Runs a piece of work that calls the server, so that an answer it does not check (a null result
 * it reads from) ends in the debug log instead of breaking the page.
 */
using System;
using System.Threading.Tasks;

namespace BelreNo
{
    public static class APIHelper
    {
        public static async Task Execute(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"APIHelper Execute() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }
    }
}
