/*
 * A Windows Forms window that opens a text data file, parses it into a list of sections, and shows
 * the result: a tree on the left lists the sections, and selecting one fills either the plain text
 * tab or the name/value list tab. Opening queues SEFile.DoSomeWork on a thread pool thread and
 * shows a ProgressWindow modally, so the parse result is read only after that window closes. The
 * fields currentFileName, currentParseTree and fileText are shared by the handlers, and Save
 * writes whichever of fileText or the text box holds the full file. Toolbar buttons are enabled
 * only while the tree or the list has focus.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using SE5_Data_Viewer;

namespace SE5_Datafile_Viewer
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Width that variable names are padded to in the text view of an entry section: a
		/// 4-character name gets 36 spaces, so " := " always starts after 40 characters; names of
		/// 40 or more characters get no padding.
		/// </summary>
		private const int TEXTVIEW_TAB_SIZE = 40;

		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemTimeDate;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.TabPage tabListView;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemUndo;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemReplace;
		private System.Windows.Forms.MenuItem menuItemNewFile;
		private System.Windows.Forms.MenuItem menuItemFind;
		private System.Windows.Forms.MenuItem menuItemFormat;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.TabControl tabController;
		private System.Windows.Forms.MenuItem menuItemFindNext;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemCut;
		private System.Windows.Forms.MenuItem menuItemStatusBar;
		private System.Windows.Forms.MenuItem menuItemHelpTopics;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.MenuItem menuItemSelectAll;
		private System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemFont;
		private System.Windows.Forms.MenuItem menuItemEditPreferences;
		private System.Windows.Forms.MenuItem menuItemWordWrap;
		private System.Windows.Forms.MenuItem menuItemReloadFile;
		private System.Windows.Forms.TabPage tabSourceText;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private JALTALOR_EditListView listView1;
		
		private System.Windows.Forms.ImageList toolbarIconsList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBarButton lvtbAddNode;
		private System.Windows.Forms.ToolBarButton lvtbDelNode;
		private System.Windows.Forms.ToolBarButton lvtbAddRow;
		private System.Windows.Forms.ToolBarButton lvtbDelRow;

		private System.Windows.Forms.TreeView treeViewSections;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ToolBar toolBar1;

		/// <summary>
		/// Null until a file is opened or saved; Save uses it to choose between writing straight
		/// away and asking for a name.
		/// </summary>
		private string currentFileName;
		/// <summary>
		/// Replaced on each open; the tree's child node indices map one-to-one onto its section
		/// list.
		/// </summary>
		private SEFile currentParseTree;
		// The whole file's text while textBox1 shows one section, else null.
		private string fileText;
		
		public MainForm()
		{
			// Must run first, because the custom step inserts separators into menus created here.
			InitializeComponent();
			CustomInitializeComponent();
		}

		/// <summary>
		/// Windows Forms and the common file dialogs need a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new MainForm());
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNewFile = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemReloadFile = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.tabSourceText = new System.Windows.Forms.TabPage();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.menuItemWordWrap = new System.Windows.Forms.MenuItem();
			this.menuItemEditPreferences = new System.Windows.Forms.MenuItem();
			this.menuItemFont = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpTopics = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemStatusBar = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItemSelectAll = new System.Windows.Forms.MenuItem();
			this.menuItemCut = new System.Windows.Forms.MenuItem();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemFindNext = new System.Windows.Forms.MenuItem();
			this.tabController = new System.Windows.Forms.TabControl();
			this.tabListView = new System.Windows.Forms.TabPage();
			this.listView1 = new SE5_Data_Viewer.JALTALOR_EditListView();
			this.toolbarIconsList1 = new System.Windows.Forms.ImageList(this.components);
			this.menuItemFormat = new System.Windows.Forms.MenuItem();
			this.menuItemFind = new System.Windows.Forms.MenuItem();
			this.menuItemReplace = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemUndo = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemTimeDate = new System.Windows.Forms.MenuItem();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.lvtbAddNode = new System.Windows.Forms.ToolBarButton();
			this.lvtbDelNode = new System.Windows.Forms.ToolBarButton();
			this.lvtbAddRow = new System.Windows.Forms.ToolBarButton();
			this.lvtbDelRow = new System.Windows.Forms.ToolBarButton();
			this.treeViewSections = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tabSourceText.SuspendLayout();
			this.tabController.SuspendLayout();
			this.tabListView.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemNewFile,
																						  this.menuItemOpen,
																						  this.menuItemSave,
																						  this.menuItemSaveAs,
																						  this.menuItemReloadFile,
																						  this.menuItemExit});
			this.menuItemFile.Text = "File";
			// 
			// menuItemNewFile
			// 
			this.menuItemNewFile.Index = 0;
			this.menuItemNewFile.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItemNewFile.Text = "New File";
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemOpen.Text = "Open";
			this.menuItemOpen.Click += new System.EventHandler(this.MenuItemOpenClick);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 2;
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "Save";
			this.menuItemSave.Click += new System.EventHandler(this.MenuItemSaveClick);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 3;
			this.menuItemSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuItemSaveAs.Text = "Save As...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.MenuItemSaveAsClick);
			// 
			// menuItemReloadFile
			// 
			this.menuItemReloadFile.Index = 4;
			this.menuItemReloadFile.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftU;
			this.menuItemReloadFile.Text = "Reload File";
			this.menuItemReloadFile.Click += new System.EventHandler(this.MenuItemReloadFileClick);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 5;
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.MenuItemExitClick);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.CheckFileExists = false;
			this.saveFileDialog1.Filter = "Text files|*.txt";
			this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveFileDialog1FileOk);
			// 
			// tabSourceText
			// 
			this.tabSourceText.Controls.Add(this.textBox1);
			this.tabSourceText.Location = new System.Drawing.Point(4, 22);
			this.tabSourceText.Name = "tabSourceText";
			this.tabSourceText.Size = new System.Drawing.Size(565, 353);
			this.tabSourceText.TabIndex = 1;
			this.tabSourceText.Text = "Plain Text";
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Font = new System.Drawing.Font("Lucida Console", 10F);
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.MaxLength = 16777216;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(565, 353);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			this.textBox1.WordWrap = false;
			// 
			// menuItemWordWrap
			// 
			this.menuItemWordWrap.Index = 0;
			this.menuItemWordWrap.Text = "Word Wrap";
			this.menuItemWordWrap.Click += new System.EventHandler(this.MenuItemWordWrapClick);
			// 
			// menuItemEditPreferences
			// 
			this.menuItemEditPreferences.Index = 10;
			this.menuItemEditPreferences.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuItemEditPreferences.Text = "Edit Preferences...";
			// 
			// menuItemFont
			// 
			this.menuItemFont.Index = 1;
			this.menuItemFont.Text = "Font...";
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 4;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemHelpTopics,
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "Help";
			// 
			// menuItemHelpTopics
			// 
			this.menuItemHelpTopics.Index = 0;
			this.menuItemHelpTopics.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuItemHelpTopics.ShowShortcut = false;
			this.menuItemHelpTopics.Text = "Help Topics";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 1;
			this.menuItemAbout.Text = "About...";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Text files|*.txt|All files|*.*";
			this.openFileDialog1.Title = "Open Data file...";
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog1FileOk);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 3;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemStatusBar});
			this.menuItemView.Text = "View";
			// 
			// menuItemStatusBar
			// 
			this.menuItemStatusBar.Checked = true;
			this.menuItemStatusBar.Index = 0;
			this.menuItemStatusBar.Text = "Status Bar";
			this.menuItemStatusBar.Click += new System.EventHandler(this.MenuItemStatusBarClick);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 3;
			this.menuItemPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItemPaste.Text = "Paste";
			// 
			// menuItemSelectAll
			// 
			this.menuItemSelectAll.Index = 8;
			this.menuItemSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.menuItemSelectAll.Text = "Select All";
			// 
			// menuItemCut
			// 
			this.menuItemCut.Index = 1;
			this.menuItemCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuItemCut.Text = "Cut";
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 2;
			this.menuItemCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuItemCopy.Text = "Copy";
			// 
			// menuItemFindNext
			// 
			this.menuItemFindNext.Index = 6;
			this.menuItemFindNext.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuItemFindNext.Text = "Find Next";
			// 
			// tabController
			// 
			this.tabController.Controls.Add(this.tabListView);
			this.tabController.Controls.Add(this.tabSourceText);
			this.tabController.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabController.Location = new System.Drawing.Point(195, 28);
			this.tabController.Name = "tabController";
			this.tabController.SelectedIndex = 0;
			this.tabController.Size = new System.Drawing.Size(565, 379);
			this.tabController.TabIndex = 3;
			// 
			// tabListView
			// 
			this.tabListView.Controls.Add(this.listView1);
			this.tabListView.Location = new System.Drawing.Point(4, 22);
			this.tabListView.Name = "tabListView";
			this.tabListView.Size = new System.Drawing.Size(557, 353);
			this.tabListView.TabIndex = 0;
			this.tabListView.Text = "List View";
			// 
			// listView1
			// 
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(557, 353);
			this.listView1.TabIndex = 5;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.Resize += new System.EventHandler(this.listView1_Resize);
			this.listView1.Leave += new System.EventHandler(this.listView1_Leave);
			this.listView1.Enter += new System.EventHandler(this.listView1_Enter);
			// 
			// toolbarIconsList1
			// 
			this.toolbarIconsList1.ImageSize = new System.Drawing.Size(16, 16);
			this.toolbarIconsList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarIconsList1.ImageStream")));
			this.toolbarIconsList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// menuItemFormat
			// 
			this.menuItemFormat.Index = 2;
			this.menuItemFormat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemWordWrap,
																						   this.menuItemFont});
			this.menuItemFormat.Text = "Format";
			// 
			// menuItemFind
			// 
			this.menuItemFind.Index = 5;
			this.menuItemFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuItemFind.Text = "Find...";
			// 
			// menuItemReplace
			// 
			this.menuItemReplace.Index = 7;
			this.menuItemReplace.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.menuItemReplace.Text = "Replace...";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemEdit,
																					  this.menuItemFormat,
																					  this.menuItemView,
																					  this.menuItemHelp});
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemUndo,
																						 this.menuItemCut,
																						 this.menuItemCopy,
																						 this.menuItemPaste,
																						 this.menuItemDelete,
																						 this.menuItemFind,
																						 this.menuItemFindNext,
																						 this.menuItemReplace,
																						 this.menuItemSelectAll,
																						 this.menuItemTimeDate,
																						 this.menuItemEditPreferences});
			this.menuItemEdit.Text = "Edit";
			// 
			// menuItemUndo
			// 
			this.menuItemUndo.Index = 0;
			this.menuItemUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuItemUndo.Text = "Undo";
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 4;
			this.menuItemDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuItemDelete.Text = "Delete";
			// 
			// menuItemTimeDate
			// 
			this.menuItemTimeDate.Index = 9;
			this.menuItemTimeDate.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemTimeDate.Text = "Time/Date";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 407);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(760, 18);
			this.statusBar1.TabIndex = 1;
			this.statusBar1.Text = "Status set.";
			// 
			// lvtbAddNode
			// 
			this.lvtbAddNode.Enabled = false;
			this.lvtbAddNode.ImageIndex = 0;
			this.lvtbAddNode.ToolTipText = "Add section";
			// 
			// lvtbDelNode
			// 
			this.lvtbDelNode.Enabled = false;
			this.lvtbDelNode.ImageIndex = 1;
			this.lvtbDelNode.ToolTipText = "Remove selected section";
			// 
			// lvtbAddRow
			// 
			this.lvtbAddRow.Enabled = false;
			this.lvtbAddRow.ImageIndex = 2;
			this.lvtbAddRow.ToolTipText = "Add variable/value row";
			// 
			// lvtbDelRow
			// 
			this.lvtbDelRow.Enabled = false;
			this.lvtbDelRow.ImageIndex = 3;
			this.lvtbDelRow.ToolTipText = "Remove selected row";
			// 
			// treeViewSections
			// 
			this.treeViewSections.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeViewSections.ImageIndex = -1;
			this.treeViewSections.Location = new System.Drawing.Point(0, 28);
			this.treeViewSections.Name = "treeViewSections";
			this.treeViewSections.SelectedImageIndex = -1;
			this.treeViewSections.Size = new System.Drawing.Size(192, 379);
			this.treeViewSections.TabIndex = 8;
			this.treeViewSections.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSections_AfterSelect);
			this.treeViewSections.Leave += new System.EventHandler(this.treeViewSections_Leave);
			this.treeViewSections.Enter += new System.EventHandler(this.treeViewSections_Enter);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(192, 28);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 379);
			this.splitter1.TabIndex = 9;
			this.splitter1.TabStop = false;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.lvtbAddNode,
																						this.lvtbDelNode,
																						this.lvtbAddRow,
																						this.lvtbDelRow});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.toolbarIconsList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(760, 28);
			this.toolBar1.TabIndex = 10;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(760, 425);
			this.Controls.Add(this.tabController);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.treeViewSections);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.statusBar1);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "Data Viewer";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.tabSourceText.ResumeLayout(false);
			this.tabController.ResumeLayout(false);
			this.tabListView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Custom Componenet Initalization
		/// <summary>
		/// Separators are inserted from the highest index down, so earlier inserts do not shift
		/// later targets: in Edit, 10 lands before Edit Preferences, 8 before Select All, 5 before
		/// Find and 1 before Cut; in File, 5 lands before Exit and 4 before Reload File.
		/// </summary>
		private void CustomInitializeComponent(){
			this.menuItemFile.MenuItems.Add(5,new MenuItem("-"));
			this.menuItemFile.MenuItems.Add(4,new System.Windows.Forms.MenuItem("-"));
			this.menuItemEdit.MenuItems.Add(10,new System.Windows.Forms.MenuItem("-"));
			this.menuItemEdit.MenuItems.Add(8,new System.Windows.Forms.MenuItem("-"));
			this.menuItemEdit.MenuItems.Add(5,new System.Windows.Forms.MenuItem("-"));
			this.menuItemEdit.MenuItems.Add(1,new System.Windows.Forms.MenuItem("-"));
			this.treeViewSections.Nodes.Clear();
		}
		#endregion
		
		#region Menu event handlers
		/// <summary>
		/// Visibility and checkmark are flipped separately; they stay in step because both start
		/// true.
		/// </summary>
		private void MenuItemStatusBarClick(object sender, System.EventArgs e){
			this.statusBar1.Visible = !this.statusBar1.Visible;
			menuItemStatusBar.Checked = !menuItemStatusBar.Checked;
		}

		private void MenuItemExitClick(object sender, System.EventArgs e){
			this.Close();
		}

		private void MenuItemWordWrapClick(object sender, System.EventArgs e){
			this.textBox1.WordWrap = !this.textBox1.WordWrap;
			this.menuItemWordWrap.Checked = !menuItemWordWrap.Checked;
		}
		
		/// <summary>
		/// The dialog's result is ignored; the work is done in the FileOk handler, which runs only
		/// when the user confirms a file.
		/// </summary>
		private void MenuItemOpenClick(object sender, System.EventArgs e){
			this.openFileDialog1.ShowDialog();
		}

		private void OpenFileDialog1FileOk(object sender, System.ComponentModel.CancelEventArgs e){
			currentFileName = this.openFileDialog1.FileName;
			parseTextFile(currentFileName);
		}
		
		private void SaveFileDialog1FileOk(object sender, System.ComponentModel.CancelEventArgs e){
			this.currentFileName = this.saveFileDialog1.FileName;
			saveTextFile(currentFileName);
			this.statusBar1.Text = "File saved as "+currentFileName;
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// fileText is reset because the text box is about to hold the whole new file again.
		/// </summary>
		private void parseTextFile(string fileName){
			currentFileName = fileName;
			fileText = null;
			currentParseTree = new SEFile(fileName);
			ProgressWindow p = new ProgressWindow();
			p.Text = "Now parsing file...";
			// The ProgressWindow is passed as DoSomeWork's state; ShowDialog blocks this method
			// until that window closes, so the checks below see the finished parse.
			ThreadPool.QueueUserWorkItem(new WaitCallback(currentParseTree.DoSomeWork),p);
			p.ShowDialog();
			if(currentParseTree.getParsedOk()){
				this.statusBar1.Text = "Opened and parsed " + currentFileName;
				textBox1.Text = currentParseTree.getSourceText();
				displayTree(currentParseTree);
				tabController.SelectedTab = tabListView;
			} else {
				this.statusBar1.Text = "Failed to parse " + currentFileName + "!";
				// The tree is cleared so no node from a previous file remains to index into the
				// new, failed parse tree.
				treeViewSections.Nodes.Clear();
				MessageBox.Show("Failed to parse " + currentFileName + "!" + 
								"\nReason: " + currentParseTree.getLastError() + "\n",
								"Unparsable File",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				textBox1.Text = currentParseTree.getSourceText();
				tabController.SelectedTab = tabSourceText;
			}
		}

		/// <summary>
		/// Adds one child per parse tree element, in order, so a child's Index equals its element's
		/// position, which AfterSelect relies on. The root label is the text after the last
		/// backslash, e.g. "dir\Items.txt" becomes "Items.txt"; with no backslash, LastIndexOf
		/// gives -1 and the whole name is kept.
		/// </summary>
		private void displayTree(SEFile tree){
			treeViewSections.Nodes.Clear();
			ArrayList parseTreeNodes = tree.getParseTree().getArray();
			string fileNameNode = tree.getFileName();
			int pos = fileNameNode.LastIndexOf('\\');
			fileNameNode = fileNameNode.Substring(pos + 1);
			TreeNode top = new TreeNode(fileNameNode);
			for(int i=0; i<parseTreeNodes.Count; i++){
				object o = parseTreeNodes[i];
				string tvDisplayName;
				ArrayList a;
				if(o is SENodeBreak) {
					string line = ((SENodeBreak)o).value;
					// Breaks whose trimmed text is *BEGIN* or *END* keep that text; every other
					// break is labelled TITLE BREAK.
					if(line.Trim() == "*BEGIN*" || line.Trim() == "*END*") tvDisplayName = line.Trim();
					else tvDisplayName = "TITLE BREAK";
				} else if(o is SENodeComment) tvDisplayName = "Comment";
				else if(o is SENodeEntry){
					a = ((SENodeEntry)o).getArray();
					// An entry is labelled with the value of its first variable.
					tvDisplayName = ((SEVariable)a[0]).value;
				} else tvDisplayName = "Error";
				top.Nodes.Add(new TreeNode(tvDisplayName));
			}
			treeViewSections.Nodes.Add(top);
			top.Expand();
		}

		/// <summary>
		/// Reloads the raw text only; the tree and currentParseTree are left as they were, and
		/// fileText is cleared because the text box again holds the whole file.
		/// </summary>
		private void readTextFile(string fileName){
			StreamReader inFile = File.OpenText(fileName);
			this.textBox1.Text = "";
			this.textBox1.Text = inFile.ReadToEnd();
			fileText = null;
			inFile.Close();
		}

		/// <summary>
		/// CreateText creates the file or overwrites an existing one.
		/// </summary>
		private void saveTextFile(string fileName){
			// While one section is shown, the whole file's text is written, not the section's.
			string outText = (fileText != null) ? fileText : this.textBox1.Text;
			FileInfo fileToWrite = new FileInfo(fileName);
			StreamWriter outFile = fileToWrite.CreateText();
			outFile.Write(outText);
			outFile.Close();
		}
 		#endregion 

		/// <summary>
		/// Without a name, the save dialog is shown and its FileOk handler does the write.
		/// </summary>
		private void MenuItemSaveClick(object sender, System.EventArgs e) {
			if(this.currentFileName != null){
				this.statusBar1.Text = "Saving...";
				saveTextFile(currentFileName);
				this.statusBar1.Text = "File saved.";
			} else {
				this.statusBar1.Text = "Select a name for new file.";
				saveFileDialog1.ShowDialog();
			}
		}
		
		private void MenuItemSaveAsClick(object sender, System.EventArgs e) {
			this.statusBar1.Text = "Select new name for file.";
			this.saveFileDialog1.ShowDialog();
		}
		
		private void MenuItemReloadFileClick(object sender, System.EventArgs e) {
			if(this.currentFileName == null) return;
			readTextFile(currentFileName);
			this.tabController.SelectedTab = tabSourceText;
			this.statusBar1.Text = "Reloaded " + currentFileName;
		}

		#region ListView Event Handlers
		private void MainForm_Load(object sender, System.EventArgs e) {
			SizeLastColumn(this.listView1);
		}
		private void listView1_Resize(object sender, System.EventArgs e) {
			SizeLastColumn((ListView)sender);
		}
		/// <summary>
		/// A width of -2 makes the last column fill the remaining width of the list; this runs on
		/// load and on every resize.
		/// </summary>
		private void SizeLastColumn(ListView lv) {
			lv.Columns[lv.Columns.Count-1].Width = -2;
		}
		/// <summary>
		/// Row buttons follow list focus, section buttons follow tree focus.
		/// </summary>
		private void listView1_Enter(object sender, System.EventArgs e) {
			this.lvtbAddRow.Enabled = true;
			this.lvtbDelRow.Enabled = true;
		}
		private void listView1_Leave(object sender, System.EventArgs e) {
			this.lvtbAddRow.Enabled = false;
			this.lvtbDelRow.Enabled = false;
		}
		private void treeViewSections_Enter(object sender, System.EventArgs e) {
			this.lvtbAddNode.Enabled = true;
			this.lvtbDelNode.Enabled = true;
		}

		private void treeViewSections_Leave(object sender, System.EventArgs e) {
			this.lvtbAddNode.Enabled = false;
			this.lvtbDelNode.Enabled = false;
		}
		#endregion

		#region TreeView Event Handlers
		private void treeViewSections_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			string EOL = "\r\n";
			// The root node is the file, not a section.
			if(e.Node.Parent == null) return;
			// Valid as an index into the section list because displayTree added the children in
			// that order.
			int sectionIndex = e.Node.Index;
			ArrayList sections = currentParseTree.getParseTree().getArray();
			object section = sections[sectionIndex];
			//Clear the list view and the display text.
			if(fileText == null) fileText = this.textBox1.Text;
			this.textBox1.Text = "";
			this.listView1.Items.Clear();
			StringBuilder displayText = new StringBuilder(1024);
			if(section is SENodeBreak){
				// A break is shown as its preLine, value and postLine joined by CRLF.
				displayText.Append(((SENodeBreak)section).preLine+EOL);
				displayText.Append(((SENodeBreak)section).value+EOL);
				displayText.Append(((SENodeBreak)section).postLine);
				this.textBox1.Text = displayText.ToString();
				this.tabController.SelectedTab = tabSourceText;
			} else if(section is SENodeComment){
				this.textBox1.Text = ((SENodeComment)section).value;
				this.tabController.SelectedTab = tabSourceText;
			} else if(section is SENodeEntry) {
				ArrayList sectionNodes = ((SENodeEntry)section).getArray();
				displayText = new StringBuilder(sectionNodes.Count * 128);
				ListViewItem[] lvis = new ListViewItem[sectionNodes.Count];
				for(int i=0; i<sectionNodes.Count; i++){
					string varName = ((SEVariable) sectionNodes[i]).name;
					string varVal = ((SEVariable) sectionNodes[i]).value;
					// For "Cost" this is 36, giving "Cost" plus 36 spaces plus " := 10"; for a
					// name longer than 40 the count is negative and the loop adds nothing.
					int pad_length = MainForm.TEXTVIEW_TAB_SIZE - varName.Length;
					String padding= "";
					for(int j = 0; j<pad_length; j++) padding = padding + " ";
					displayText.Append(varName + padding + " := " + varVal + EOL);
					// Two columns, name then value; image index -1 gives the row no image.
					lvis[i] = new ListViewItem(new string[]{varName, varVal},-1);
				}
				this.listView1.Items.AddRange(lvis);
				this.textBox1.Text = displayText.ToString();
				this.tabController.SelectedTab = tabListView;
			}
		}
		#endregion
	}
}
