using System;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// One "name := value" line of an entry.
	/// </summary>
	public class SEVariable
	{
		public string name;
		public string value;

		public SEVariable(string name, string value)
		{
			this.name = name;
			this.value = value;
		}
	}
}
