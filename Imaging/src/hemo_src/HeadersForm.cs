using System.Collections;
using System.Windows.Forms;
using EltaTix;

namespace scans
{
	/// <summary>
	/// The headers of the loaded series: tag, description and value.
	/// </summary>
	public class HeadersForm : DockDotNET.DockWindow
	{
		private System.Windows.Forms.ListView HeadersList;
		private System.Windows.Forms.ColumnHeader TagColumn;
		private System.Windows.Forms.ColumnHeader DescriptionColumn;
		private System.Windows.Forms.ColumnHeader ValueColumn;
		private ListViewColumnSorter sorter = new ListViewColumnSorter();

		public HeadersForm()
		{
			InitializeComponent();
			// Mono's ListView loses its column titles when items are added while it is not shown
			HeadersList.VisibleChanged += delegate
			{
				if (HeadersList.Visible)
				{
					HeadersList.HeaderStyle = ColumnHeaderStyle.None;
					HeadersList.HeaderStyle = ColumnHeaderStyle.Clickable;
				}
			};
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.HeadersList = new System.Windows.Forms.ListView();
			this.TagColumn = new System.Windows.Forms.ColumnHeader();
			this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.ValueColumn = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// HeadersList
			// 
			this.HeadersList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.TagColumn,
				this.DescriptionColumn,
				this.ValueColumn});
			this.HeadersList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HeadersList.FullRowSelect = true;
			this.HeadersList.Name = "HeadersList";
			this.HeadersList.View = System.Windows.Forms.View.Details;
			this.HeadersList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.HeadersList_ColumnClick);
			// 
			// TagColumn
			// 
			this.TagColumn.Text = "Tag";
			this.TagColumn.Width = 90;
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.Text = "Description";
			this.DescriptionColumn.Width = 200;
			// 
			// ValueColumn
			// 
			this.ValueColumn.Text = "Value";
			this.ValueColumn.Width = 300;
			// 
			// HeadersForm
			// 
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Controls.Add(this.HeadersList);
			this.DockType = DockDotNET.DockContainerType.Document;
			this.HideOnClose = true;
			this.IsVisible = true;
			this.Name = "HeadersForm";
			this.Text = "Headers";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The headers shown, as EltaTix.HeaderElement.
		/// </summary>
		public ArrayList SerieHeader
		{
			get
			{
				ArrayList headers = new ArrayList();
				foreach (ListViewItem item in HeadersList.Items)
				{
					headers.Add(new HeaderElement(item.Text, item.SubItems[1].Text, item.SubItems[2].Text));
				}
				return headers;
			}
			set
			{
				HeadersList.Items.Clear();
				foreach (object header in value)
				{
					if (header is HeaderElement)
					{
						HeaderElement he = (HeaderElement)header;
						HeadersList.Items.Add(new ListViewItem(new string[] { he.tag, he.description, he.value }));
					}
				}
			}
		}

		private void HeadersList_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == sorter.SortColumn && sorter.Order == SortOrder.Ascending)
			{
				sorter.Order = SortOrder.Descending;
			}
			else
			{
				sorter.SortColumn = e.Column;
				sorter.Order = SortOrder.Ascending;
			}
			// sorted from the first click on: until then the headers keep the file's order
			HeadersList.ListViewItemSorter = sorter;
			HeadersList.Sort();
		}
	}
}
