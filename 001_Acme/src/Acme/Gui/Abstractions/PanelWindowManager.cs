using System.Collections.Generic;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Abstractions
{
	/// <summary>
	/// A window made of panels: listening attaches every panel under the view and makes it listen,
	/// unlistening stops and detaches them.
	/// </summary>
	public abstract class PanelWindowManager<TPanel> : AbstractWindowManager where TPanel : IPanel
	{
		private readonly List<TPanel> _panels;

		protected PanelWindowManager(AbstractWindowPrefab view, List<TPanel> panels) : base(view)
		{
			_panels = panels;
		}

		public override void Listen()
		{
			foreach (var panel in _panels)
			{
				panel.Attach(View.transform);
				panel.Listen();
			}
		}

		public override void Unlisten()
		{
			foreach (var panel in _panels)
			{
				panel.Unlisten();
				panel.Detach();
			}
		}
	}
}
