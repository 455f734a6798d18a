using System;
using System.Windows.Forms;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// The list of variable/value rows shown for a selected section.
	/// </summary>
	public class JALTALOR_EditListView : System.Windows.Forms.ListView
	{
		public JALTALOR_EditListView()
		{
			// MainForm sizes the last column as soon as it loads, so both columns exist from the start.
			this.Columns.Add("Variable", 200, HorizontalAlignment.Left);
			this.Columns.Add("Value", -2, HorizontalAlignment.Left);
		}
	}
}
