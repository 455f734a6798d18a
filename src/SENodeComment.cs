using System;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// Consecutive "//" lines, joined with CRLF.
	/// </summary>
	public class SENodeComment
	{
		public string value;

		public SENodeComment(string value)
		{
			this.value = value;
		}
	}
}
