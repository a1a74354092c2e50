using System;
using System.Configuration;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	/// <summary>The program's start: connects to the market-data core (starting its stand-in on this machine
	/// when nothing answers there) and opens the shell window.
	/// Arguments: --open &lt;ClassName&gt; [--item &lt;security number&gt;] [--account &lt;N&gt;] opens one control directly.</summary>
	public static class Program
	{
		public static string CoreHost { get { return ConfigurationManager.AppSettings["CoreHost"] ?? "127.0.0.1"; } }
		public static int CorePort { get { return int.Parse(ConfigurationManager.AppSettings["CorePort"] ?? "7780"); } }

		static bool s_Telling;

		[STAThread]
		public static int Main(string[] args)
		{
			string open = null, item = null, account = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--open") open = args[++i];
				else if (args[i] == "--item") item = args[++i];
				else if (args[i] == "--account") account = args[++i];
			}
			ConnectCore();
			// an exception in an event handler is logged and told to the user; the program goes on
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += delegate(object s, System.Threading.ThreadExceptionEventArgs e)
			{
				Aoc.Logger.WriteException(e.Exception, "UI");
				if (s_Telling) return; // one message at a time: a fault while it shows is only logged
				s_Telling = true;
				try { AceMessageBox.Show(global::MziGui.Application.Instance.Caption, e.Exception.Message); }
				finally { s_Telling = false; }
			};
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			var shell = new ShellForm();
			if (open != null)
				shell.Shown += delegate { shell.OpenControl(open, item, account); };
			Application.Run(shell);
			return 0;
		}

		/// <summary>Connects the core client; on this machine, starts the core's stand-in when nothing answers.</summary>
		public static bool ConnectCore()
		{
			if (Aoc.CoreClient.CoreClient.Instance.Connect(CoreHost, CorePort))
				return true;
			if (CoreHost != "127.0.0.1" && CoreHost != "localhost")
				return false;
			try { Stubs.CoreServer.CoreStandIn.Start(CorePort); }
			catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(2000); } // another one is starting there
			return Aoc.CoreClient.CoreClient.Instance.Connect(CoreHost, CorePort);
		}
	}
}
