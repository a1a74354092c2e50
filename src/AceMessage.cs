using System;
using System.Timers;
using Solvelin.Ace.Add;

using Solvelin.W.UI;
using Solvelin.W.Add;

using TryOnTools;


namespace Solvelin.Ace.UI
{
    /// <summary>
    /// 标准消息类
    /// </summary>
    public class AceMessage
    {
        private readonly DateTime _received = DateTime.Now;

        public DateTime Received
        {
            // Captured once when the message is created; local time, not UTC.
            get { return _received; }
        }
    }
}
