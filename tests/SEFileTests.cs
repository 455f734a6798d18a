/*
 * Runs SEFile.DoSomeWork straight on the test thread with a ProgressWindow that is never shown.
 * Without a handle, setProgress and finish only set fields. The tests then check the nodes and the
 * error text that result.
 */
using System;
using System.Collections;
using System.IO;
using SE5_Data_Viewer;
using Xunit;

namespace DataViewer.Tests
{
	public class SEFileTests
	{
		private static SEFile parse(string text){
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			SEFile file = new SEFile(path);
			file.DoSomeWork(new ProgressWindow());
			return file;
		}

		[Fact]
		public void ParsesEachKindOfSectionInFileOrder(){
			// Untrimmed lines are kept, " *END* " included; "A := B" shows the split is at the
			// first ":="; the two blank lines end the first entry, so "Name := C" starts a fifth
			// node.
			string text = " *END* \n//one\n// two\n*****\n Title \n*****\nName := A := B\n  Cost:=5\n\n\nName := C\n";
			SEFile file = parse(text);
			Assert.True(file.getParsedOk(), file.getLastError());
			Assert.Equal(text, file.getSourceText());
			ArrayList nodes = file.getParseTree().getArray();
			Assert.Equal(5, nodes.Count);
			SENodeBreak lone = (SENodeBreak)nodes[0];
			Assert.Equal(new string[]{"", " *END* ", ""}, new string[]{lone.preLine, lone.value, lone.postLine});
			Assert.Equal("//one\r\n// two", ((SENodeComment)nodes[1]).value);
			SENodeBreak title = (SENodeBreak)nodes[2];
			Assert.Equal(new string[]{"*****", " Title ", "*****"}, new string[]{title.preLine, title.value, title.postLine});
			ArrayList vars = ((SENodeEntry)nodes[3]).getArray();
			Assert.Equal(2, vars.Count);
			Assert.Equal("Name|A := B", ((SEVariable)vars[0]).name + "|" + ((SEVariable)vars[0]).value);
			Assert.Equal("Cost|5", ((SEVariable)vars[1]).name + "|" + ((SEVariable)vars[1]).value);
			Assert.Single(((SENodeEntry)nodes[4]).getArray());
		}

		[Theory]
		[InlineData("Name := A\nstray line\n", "Line 2: stray line")]
		[InlineData("***\nTitle\nName := A\n", "Line 3: Name := A")]
		[InlineData("Name := A\n\n***\nTitle\n", "Line 3: ***")]
		public void StopsAtTheLineItCannotParse(string text, string error){
			SEFile file = parse(text);
			Assert.False(file.getParsedOk());
			Assert.Equal(error, file.getLastError());
			Assert.Equal(text, file.getSourceText());
		}

		[Fact]
		public void FailsOnAFileThatCannotBeRead(){
			// The file is never created, so File.OpenText throws; the test expects its message,
			// caught into lastError, to name the file.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			SEFile file = new SEFile(path);
			file.DoSomeWork(new ProgressWindow());
			Assert.False(file.getParsedOk());
			Assert.Contains(Path.GetFileName(path), file.getLastError());
		}
	}
}
