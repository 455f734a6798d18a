using System;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// A title break (a line between two lines of asterisks), or a lone *BEGIN* / *END* line.
	/// </summary>
	public class SENodeBreak
	{
		public string preLine;
		public string value;
		public string postLine;

		public SENodeBreak(string preLine, string value, string postLine)
		{
			this.preLine = preLine;
			this.value = value;
			this.postLine = postLine;
		}
	}
}
