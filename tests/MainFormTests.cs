/*
 * Drives MainForm through its private fields and handlers, reached by reflection under their
 * string names, so renaming any of them in MainForm breaks these tests only at run time. Each test
 * builds its form in a using block and works on temporary files. Handlers are called directly with
 * a null sender instead of through menus or dialogs. Tests that select tree nodes show the form
 * first.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SE5_Datafile_Viewer;
using Xunit;

// Windows Forms under Mono wants one form at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataViewer.Tests
{
	public class MainFormTests
	{
		/// <summary>
		/// Only instance members match; for a static or misspelled name, GetField and GetMethod
		/// return null and the next call throws NullReferenceException.
		/// </summary>
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		private static T field<T>(MainForm f, string name){ return (T)typeof(MainForm).GetField(name, Private).GetValue(f); }
		private static void setField(MainForm f, string name, object value){ typeof(MainForm).GetField(name, Private).SetValue(f, value); }
		/// <summary>
		/// An exception thrown inside the handler reaches the test wrapped in
		/// TargetInvocationException.
		/// </summary>
		private static void call(MainForm f, string name, params object[] args){ typeof(MainForm).GetMethod(name, Private).Invoke(f, args); }

		/// <summary>
		/// GetTempFileName creates the file empty, so the Save tests write over a file that already
		/// exists.
		/// </summary>
		private static string tempFile(string text){
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void StartsWithItsColumnsToolbarAndStatus(){
			using(MainForm f = new MainForm()){
				f.Show();
				ListView list = field<ListView>(f, "listView1");
				Assert.Equal(new string[]{"Variable", "Value"}, new string[]{list.Columns[0].Text, list.Columns[1].Text});
				Assert.Equal(4, field<ImageList>(f, "toolbarIconsList1").Images.Count);
				Assert.Equal("Status set.", field<StatusBar>(f, "statusBar1").Text);
			}
		}

		[Fact]
		public void SaveWritesTheTextToTheCurrentFile(){
			string path = tempFile("");
			using(MainForm f = new MainForm()){
				setField(f, "currentFileName", path);
				field<TextBox>(f, "textBox1").Text = "Name := Edited";
				call(f, "MenuItemSaveClick", null, EventArgs.Empty);
				Assert.Equal("Name := Edited", File.ReadAllText(path));
				Assert.Equal("File saved.", field<StatusBar>(f, "statusBar1").Text);
				// With one section shown, Save still writes the whole file.
				File.WriteAllText(path, DataFile);
				f.Show();
				call(f, "parseTextFile", path);
				TreeView tree = field<TreeView>(f, "treeViewSections");
				// With DataFile the children are *BEGIN*, Comment, TITLE BREAK, Laser, Missile and
				// *END*, so index 3 is the Laser entry.
				tree.SelectedNode = tree.Nodes[0].Nodes[3];
				call(f, "MenuItemSaveClick", null, EventArgs.Empty);
				Assert.Equal(DataFile, File.ReadAllText(path));
			}
		}

		[Fact]
		public void SaveAsWritesToTheChosenName(){
			// A Guid name gives a path that does not exist yet, unlike GetTempFileName, which
			// creates its file.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			using(MainForm f = new MainForm()){
				field<TextBox>(f, "textBox1").Text = "Name := New";
				field<SaveFileDialog>(f, "saveFileDialog1").FileName = path;
				call(f, "SaveFileDialog1FileOk", null, new CancelEventArgs());
				Assert.Equal("Name := New", File.ReadAllText(path));
				Assert.Equal("File saved as " + path, field<StatusBar>(f, "statusBar1").Text);
				// The dialog must take a name that does not exist yet.
				Assert.False(field<SaveFileDialog>(f, "saveFileDialog1").CheckFileExists);
			}
			File.Delete(path);
		}

		[Fact]
		public void ReloadBringsBackTheFileText(){
			string path = tempFile("Name := Kept");
			using(MainForm f = new MainForm()){
				setField(f, "currentFileName", path);
				field<TextBox>(f, "textBox1").Text = "changed";
				call(f, "MenuItemReloadFileClick", null, EventArgs.Empty);
				Assert.Equal("Name := Kept", field<TextBox>(f, "textBox1").Text);
				Assert.Equal("Reloaded " + path, field<StatusBar>(f, "statusBar1").Text);
			}
		}

		/// <summary>
		/// The parser makes six nodes from this: the two lone breaks, one comment, one title break,
		/// and two entries split by the blank line; the entries are labelled by their Name values.
		/// </summary>
		private const string DataFile = "*BEGIN*\n// made for the test\n\n****\nWeapons\n****\nName := Laser\nCost := 12\n\nName := Missile\n*END*\n";

		[Fact]
		public void OpenShowsOneTreeNodeForEachSection(){
			string path = tempFile(DataFile);
			using(MainForm f = new MainForm()){
				call(f, "parseTextFile", path);
				TreeNode top = field<TreeView>(f, "treeViewSections").Nodes[0];
				Assert.EndsWith(Path.GetFileName(path), top.Text);
				string[] labels = new string[top.Nodes.Count];
				for(int i=0; i<labels.Length; i++) labels[i] = top.Nodes[i].Text;
				Assert.Equal(new string[]{"*BEGIN*", "Comment", "TITLE BREAK", "Laser", "Missile", "*END*"}, labels);
				Assert.Equal("Opened and parsed " + path, field<StatusBar>(f, "statusBar1").Text);
				// A file that fails to parse leaves none of the last file's nodes to select.
				Timer t = new Timer();
				t.Tick += delegate { foreach(Form w in Application.OpenForms) if(w.Text == "Unparsable File"){ w.Close(); break; } };
				t.Start();
				call(f, "parseTextFile", tempFile("****\nbroken\n"));
				t.Stop();
				Assert.Empty(field<TreeView>(f, "treeViewSections").Nodes);
			}
		}

		[Fact]
		public void SelectingAnEntryFillsTheList(){
			string path = tempFile(DataFile);
			using(MainForm f = new MainForm()){
				f.Show();
				call(f, "parseTextFile", path);
				TreeView tree = field<TreeView>(f, "treeViewSections");
				tree.SelectedNode = tree.Nodes[0].Nodes[3];
				ListView list = field<ListView>(f, "listView1");
				Assert.Equal(2, list.Items.Count);
				Assert.Equal("Cost", list.Items[1].SubItems[0].Text);
				Assert.Equal("12", list.Items[1].SubItems[1].Text);
				// The expected text pads "Name" with 36 spaces, so names are padded to 40
				// characters before " := ".
				Assert.StartsWith("Name" + new string(' ', 36) + " := Laser\r\n", field<TextBox>(f, "textBox1").Text);
			}
		}
	}
}
