// Replacement of the DockDotNET library (written for aidScans from its callers, not the original code):
// windows docked into a main form, one tab a window, in a document area and in side areas beside splitters.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DockDotNET
{
	public enum DockContainerType
	{
		Document,
		Hideable
	}

	public enum DockVisualStyle
	{
		Office2003,
		VS2005
	}

	/// <summary>
	/// A window that can be docked into a DockContainer; not docked, it is a form of its own.
	/// </summary>
	public class DockWindow : Form
	{
		public DockContainerType DockType { get; set; }
		public bool HideOnClose { get; set; }
		public bool IsVisible { get; set; }
		public bool AllowUnDock { get; set; }
		public bool AllowSave { get; set; }
		private bool allowClose = true;

		public bool AllowClose
		{
			get { return allowClose; }
			set { allowClose = value; }
		}

		/// <summary>
		/// The container that the window is docked in, null when it is not docked.
		/// </summary>
		public DockContainer HostContainer { get; internal set; }

		/// <summary>
		/// A window that may not close stays; one that hides on close leaves its container and can be docked again.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (!AllowClose || HideOnClose)
			{
				e.Cancel = true;
				if (AllowClose && HostContainer != null)
				{
					HostContainer.Remove(this);
				}
				else if (AllowClose)
				{
					Hide();
				}
			}
			else if (HostContainer != null)
			{
				HostContainer.Remove(this);
			}
		}
	}

	/// <summary>
	/// Holds docked windows as tabs; a window docked on a side goes into a side area beside a splitter.
	/// </summary>
	public class DockContainer : Panel
	{
		private readonly TabControl tabs = new TabControl();
		private DockContainer left, right, top, bottom;

		public DockContainerType DockType { get; set; }
		public int SplitterWidth { get; set; }

		public DockContainer()
		{
			SplitterWidth = 4;
			tabs.Dock = DockStyle.Fill;
			tabs.Visible = false;
			ContextMenuStrip closeMenu = new ContextMenuStrip();
			closeMenu.Items.Add("Close", null, delegate { CloseSelected(); });
			tabs.ContextMenuStrip = closeMenu;
			tabs.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Middle)
				{
					CloseSelected();
				}
			};
			Controls.Add(tabs);
			tabs.HandleCreated += delegate
			{
				foreach (TabPage page in tabs.TabPages)
				{
					CreateHandles(page);
				}
			};
		}

		/// <summary>
		/// A window whose tab was never shown has no handle yet, and Close would dispose it; made before
		/// the tabs have a handle, it would show as a window of its own, so that waits for theirs.
		/// </summary>
		private void CreateHandles(TabPage page)
		{
			if (tabs.IsHandleCreated)
			{
				IntPtr handle = page.Handle;
				handle = ((Control)page.Tag).Handle;
			}
		}

		private void CloseSelected()
		{
			if (tabs.SelectedTab != null)
			{
				((DockWindow)tabs.SelectedTab.Tag).Close();
			}
		}

		private TabPage Find(DockWindow window)
		{
			foreach (TabPage page in tabs.TabPages)
			{
				if (page.Tag == window)
				{
					return page;
				}
			}
			return null;
		}

		/// <summary>
		/// Docks the window: Fill into this container's tabs, another side into the side area there.
		/// </summary>
		public void DockWindow(DockWindow window, DockStyle style)
		{
			if (style != DockStyle.Fill && style != DockStyle.None)
			{
				SideArea(style).DockWindow(window, DockStyle.Fill);
				return;
			}
			if (window.HostContainer != null && window.HostContainer != this)
			{
				window.HostContainer.Remove(window);
			}
			TabPage page = Find(window);
			if (page == null)
			{
				page = new TabPage(window.Text);
				page.Tag = window;
				window.TopLevel = false;
				window.FormBorderStyle = FormBorderStyle.None;
				window.Dock = DockStyle.Fill;
				page.Controls.Add(window);
				tabs.TabPages.Add(page);
			}
			window.HostContainer = this;
			window.IsVisible = true;
			window.Show();
			CreateHandles(page);
			tabs.SelectedTab = page;
			tabs.Visible = true;
			Visible = true;
			if (Tag is Splitter)
			{
				((Splitter)Tag).Visible = true;
			}
		}

		/// <summary>
		/// Takes the window out of the container; an emptied side area hides with its splitter.
		/// </summary>
		internal void Remove(DockWindow window)
		{
			TabPage page = Find(window);
			if (page != null)
			{
				tabs.TabPages.Remove(page);
				page.Controls.Remove(window);
			}
			window.HostContainer = null;
			window.IsVisible = false;
			window.Hide();
			if (tabs.TabPages.Count == 0)
			{
				tabs.Visible = false;
				if (Tag is Splitter)
				{
					Visible = false;
					((Splitter)Tag).Visible = false;
				}
			}
		}

		private DockContainer SideArea(DockStyle style)
		{
			DockContainer area = style == DockStyle.Left ? left : style == DockStyle.Right ? right : style == DockStyle.Top ? top : bottom;
			if (area == null)
			{
				area = new DockContainer();
				area.DockType = DockContainerType.Hideable;
				area.Dock = style;
				area.Size = new Size(240, 200);
				Splitter splitter = new Splitter();
				splitter.Dock = style;
				splitter.Width = splitter.Height = SplitterWidth;
				area.Tag = splitter;
				Controls.Add(splitter);
				Controls.Add(area);
				tabs.BringToFront();
				if (style == DockStyle.Left) left = area;
				else if (style == DockStyle.Right) right = area;
				else if (style == DockStyle.Top) top = area;
				else bottom = area;
			}
			return area;
		}
	}

	/// <summary>
	/// The root container that fills the main form's content.
	/// </summary>
	public class DockManager : DockContainer
	{
		public static bool FastMoveDraw;
		public static DockVisualStyle Style;

		public int DockBorder { get; set; }
		public bool FastDrawing { get; set; }
		public bool ShowIcons { get; set; }
		public DockVisualStyle VisualStyle { get; set; }

		public DockManager(IContainer container)
		{
			container.Add(this);
		}
	}
}
