using System;
using System.Collections;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// Consecutive variable lines; holds SEVariable objects in file order.
	/// </summary>
	public class SENodeEntry
	{
		private ArrayList variables = new ArrayList();

		public ArrayList getArray()
		{
			return variables;
		}
	}
}
