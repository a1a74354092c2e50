namespace Mzi
{
	/// <summary>A message from the program to a page's script: its command, the id it goes under and its data
	/// (HtmlCtrlBase.Send).</summary>
	public class JSMessage
	{
		public JSMessage(string type, string id, object data) { Type = type; Id = id; Data = data; }
		public string Type { get; private set; }
		public string Id { get; private set; }
		public object Data { get; private set; }
	}
}

/// <summary>HodekControl.cs names it in an alias it does not use.</summary>
namespace Mzi.JsonModel { }
