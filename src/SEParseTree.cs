using System;
using System.Collections;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// The nodes of a parsed file (SENodeBreak, SENodeComment, SENodeEntry) in file order.
	/// </summary>
	public class SEParseTree
	{
		private ArrayList nodes = new ArrayList();

		public ArrayList getArray()
		{
			return nodes;
		}
	}
}
