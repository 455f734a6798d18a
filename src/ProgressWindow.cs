using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SE5_Data_Viewer
{
	/// <summary>
	/// Shown while SEFile.DoSomeWork parses on a pool thread; that thread moves the bar and closes the window.
	/// </summary>
	public class ProgressWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		// Guarded by the lock: whichever comes second, the handle or the end of the work, closes the window.
		// Invoking on a form whose handle does not exist yet would throw.
		private bool handleReady = false;
		private bool workDone = false;
		private int progressValue = 0;

		public ProgressWindow()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ClientSize = new System.Drawing.Size(300, 24);
			this.Controls.Add(this.progressBar1);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Moves the bar to a percentage. May be called from any thread.
		/// </summary>
		public void setProgress(int percent)
		{
			lock(this){
				progressValue = percent;
				if(handleReady) this.BeginInvoke(new MethodInvoker(this.updateBar));
			}
		}

		/// <summary>
		/// Closes the window once the work has ended. May be called from any thread, before or after the window is shown.
		/// </summary>
		public void finish()
		{
			lock(this){
				workDone = true;
				if(handleReady) this.BeginInvoke(new MethodInvoker(this.Close));
			}
		}

		private void updateBar()
		{
			lock(this){
				this.progressBar1.Value = progressValue;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			lock(this){
				handleReady = true;
				if(workDone) this.BeginInvoke(new MethodInvoker(this.Close));
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The parse results are read as soon as the window closes, so it stays open until the work ends.
			lock(this){
				if(!workDone) e.Cancel = true;
			}
			base.OnClosing(e);
		}
	}
}
