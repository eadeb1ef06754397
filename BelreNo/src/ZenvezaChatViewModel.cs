/*
 * One chat message with its text, a local timestamp taken at construction, and whether the local
 * user sent it; IsOther is the inverse of IsMe.
 */
using System;

namespace BelreNo
{
    public class ZenvezaChatViewModel
    {
        #region Properties

        public string Message { get; set; }
        public DateTime Date { get; set; }
        public bool IsMe { get; set; }
        public bool IsOther { get { return !IsMe; } }

        #endregion

        #region Construtor

        public ZenvezaChatViewModel(string message, bool isMe = true)
        {
            this.Date = DateTime.Now;
            this.Message = message;
            this.IsMe = isMe;
        }

        #endregion
    }
}
