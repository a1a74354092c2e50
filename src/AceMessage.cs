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
        public DateTime Received
        {
            // Read fresh each call, so two reads differ; local time, not UTC.
            get { return DateTime.Now; }
        }
    }
}
