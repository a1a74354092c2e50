/*
 * Defines the command contract that menus and tool bars use, plus a command that calls a method by
 * reflection and a shared separator. AceSimpleCommand keeps an image source (an Image or a name
 * that ImageLoader resolves), a target object, a method name and its arguments. Execute finds an
 * instance method on the target with a matching name and argument count and invokes it. The
 * separator is one shared instance with caption "-" that does nothing when executed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace Solvelin.Ace
{
	/// <summary>A menu / tool bar command of a control.</summary>
	public interface ICommand
	{
		string Caption { get; }
		Image Image { get; }
		string ToolbarName { get; }
		List<ICommand> SubCommands { get; }
		void Execute();
	}

	/// <summary>A command that calls a method of its target by name (with the given arguments);
	/// the image is an Image or an image name for ImageLoader.</summary>
	public class AceSimpleCommand : ICommand
	{
		private readonly object m_ImageSource;
		private readonly object m_Target;
		private readonly string m_Method;
		private readonly object[] m_Args;

		public AceSimpleCommand(string caption, object image, object target, string method, params object[] args)
		{
			Caption = caption;
			m_ImageSource = image;
			m_Target = target;
			m_Method = method;
			// Passing null explicitly for the params array gives an empty array. Execute can then
			// match a parameterless method instead of failing on a null length.
			m_Args = args ?? new object[0];
			SubCommands = new List<ICommand>();
			RefreshImage();
		}

		public string Caption { get; set; }
		public Image Image { get; set; }
		public string ToolbarName { get; set; }
		public List<ICommand> SubCommands { get; private set; }

		public void AddSubCommand(ICommand command) { SubCommands.Add(command); }

		/// <summary>Reloads the image from its name.</summary>
		public void RefreshImage()
		{
			// An Image source is used as it is. A string is loaded through ImageLoader, which
			// caches it or falls back to a blank image. Any other source keeps the current Image.
			Image = m_ImageSource as Image ?? (m_ImageSource is string ? Solvelin.Ace.Util.ImageLoader.Load((string)m_ImageSource) : Image);
		}

		public void Execute()
		{
			// A command with no target or no method name is a no-op rather than an error.
			if (m_Target == null || string.IsNullOrEmpty(m_Method))
				return;
			// Overloads are matched by parameter count only, not by parameter types. Among
			// same-count overloads, the first one reflection returns is used.
			MethodInfo m = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == m_Method && x.GetParameters().Length == m_Args.Length);
			if (m == null)
				throw new MissingMethodException(m_Target.GetType().Name, m_Method);
			m.Invoke(m_Target, m_Args);
		}

		public override string ToString() { return Caption; }
	}
}

namespace Solvelin.Ace.UI
{
	/// <summary>A separator between commands.</summary>
	public class AceSeparatorCommand : Solvelin.Ace.ICommand
	{
		public static readonly AceSeparatorCommand Instance = new AceSeparatorCommand();
		AceSeparatorCommand() { SubCommands = new List<Solvelin.Ace.ICommand>(); }
		public string Caption { get { return "-"; } }
		public Image Image { get { return null; } }
		public string ToolbarName { get { return null; } }
		public List<Solvelin.Ace.ICommand> SubCommands { get; private set; }
		public void Execute() { }
	}
}
