using System;
using System.IO;
using System.Collections;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// A data file: its raw text and the parse tree of its breaks, comments and entries.
	/// </summary>
	public class SEFile
	{
		private string fileName;
		private string sourceText = "";
		private SEParseTree parseTree = new SEParseTree();
		private bool parsedOk = false;
		private string lastError = "";

		public SEFile(string fileName)
		{
			this.fileName = fileName;
		}

		#region Accessors
		public bool getParsedOk(){ return parsedOk; }
		public string getSourceText(){ return sourceText; }
		public string getLastError(){ return lastError; }
		public string getFileName(){ return fileName; }
		public SEParseTree getParseTree(){ return parseTree; }
		#endregion

		/// <summary>
		/// Reads and parses the file. Runs on a pool thread with the ProgressWindow as its state, and
		/// closes that window however the work ends; no exception may leave the pool thread.
		/// </summary>
		public void DoSomeWork(object state)
		{
			ProgressWindow p = (ProgressWindow)state;
			try {
				// The whole text is kept first, so it can be shown even when the parse fails.
				StreamReader inFile = File.OpenText(fileName);
				sourceText = inFile.ReadToEnd();
				inFile.Close();
				parsedOk = parse(p);
			} catch(Exception ex) {
				lastError = ex.Message;
			} finally {
				p.finish();
			}
		}

		#region Parser
		private bool parse(ProgressWindow p)
		{
			ArrayList lines = new ArrayList();
			StringReader reader = new StringReader(sourceText);
			for(string l = reader.ReadLine(); l != null; l = reader.ReadLine()) lines.Add(l);
			ArrayList nodes = parseTree.getArray();
			SENodeEntry entry = null;
			SENodeComment comment = null;
			int shown = 0;
			for(int i=0; i<lines.Count; i++){
				string line = (string)lines[i];
				string trimmed = line.Trim();
				int pos = line.IndexOf(":=");
				if(trimmed.Length == 0){
					entry = null;
					comment = null;
				} else if(isAsterisks(trimmed)){
					// A title break is three lines: asterisks, the title, asterisks.
					if(i+2 >= lines.Count) return fail(i, line);
					if(!isAsterisks(((string)lines[i+2]).Trim())) return fail(i+2, (string)lines[i+2]);
					nodes.Add(new SENodeBreak(line, (string)lines[i+1], (string)lines[i+2]));
					entry = null;
					comment = null;
					i += 2;
				} else if(trimmed == "*BEGIN*" || trimmed == "*END*"){
					nodes.Add(new SENodeBreak("", line, ""));
					entry = null;
					comment = null;
				} else if(trimmed.StartsWith("//")){
					if(comment == null){
						comment = new SENodeComment(line);
						nodes.Add(comment);
					} else comment.value = comment.value + "\r\n" + line;
					entry = null;
				} else if(pos >= 0){
					if(entry == null){
						entry = new SENodeEntry();
						nodes.Add(entry);
					}
					entry.getArray().Add(new SEVariable(line.Substring(0, pos).Trim(), line.Substring(pos+2).Trim()));
					comment = null;
				} else return fail(i, line);
				int percent = (i+1) * 100 / lines.Count;
				if(percent != shown){
					shown = percent;
					p.setProgress(percent);
				}
			}
			return true;
		}

		private static bool isAsterisks(string s)
		{
			return s.Length > 0 && s.Trim('*').Length == 0;
		}

		private bool fail(int index, string line)
		{
			lastError = "Line " + (index+1) + ": " + line;
			return false;
		}
		#endregion
	}
}
