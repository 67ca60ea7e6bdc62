/*
 * Progress and result dialog for an import. It opens with the progress panels showing. RunProgress
 * advances the bar and status text, and RunCompleted switches to either a success panel or a
 * message panel listing errors. Both are exposed as delegates that a worker can call; they marshal
 * onto the UI thread with Invoke and return quietly if the form is disposed or has no handle yet.
 * ApplyResources reloads localized text and layout on load and on each culture change, then
 * restores the runtime state that the resources would overwrite.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Rain.ProblemImport
{
	public partial class ImportResForm : RainForms.ShadowForm
	{
		/// <summary>
		/// Delegate form of RunProgress for callers on other threads; Completed does the same for
		/// RunCompleted.
		/// </summary>
		public Action<int, string> NotifyProgress;
		public Action<List<string> , bool> Completed;
		public ImportResForm()
		{
			InitializeComponent();
            this.SkinMobile = true;
			this.NotifyProgress = new Action<int, string>(RunProgress);
			this.Completed = new Action<List<string>, bool>(RunCompleted);
			this.SuccessPanel.Visible = false;
			this.ResPanel.Visible = false;
			this.ConfirmBtn.Visible = false;
			this.ProgressPanel.Visible = true;
			this.Progress2Panel.Visible = true;
		}

		private void ImportResForm_Load(object sender, EventArgs e)
		{
			// Reapplies resources in ResourcesManager's current culture, which can differ from the
			// one InitializeComponent used.
			ApplyResources();
			// Static event; the handler is removed in FormClosed so it stops calling into a closed
			// form.
			ResourcesManager.CultureChanged += ResourcesManager_CultureChanged;
		}

		void ResourcesManager_CultureChanged(object sender, EventArgs e)
		{
			ApplyResources();
		}

		private void ImportResForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			ResourcesManager.CultureChanged -= ResourcesManager_CultureChanged;
		}

		void ApplyResources()
		{
			var res = new System.ComponentModel.ComponentResourceManager(typeof(ImportResForm));
			var culture = ResourcesManager.CurrentResourcesCulture;

			// Suspending layout on every panel lets the whole batch of resource changes cause one
			// layout pass.
			SuccessPanel.SuspendLayout();
			ResPanel.SuspendLayout();
			ProgressPanel.SuspendLayout();
			MainPanel.SuspendLayout();
			Progress2Panel.SuspendLayout();
			SuspendLayout();

			// Applying resources resets properties such as Visible to their designer values. Each
			// saved value is put back so that a culture change during an import does not reshow
			// hidden panels or the button.
			bool ConfirmBtnVisible = ConfirmBtn.Visible;
			res.ApplyResources(this.ConfirmBtn, "ConfirmBtn", culture);
			if(ConfirmBtn.Visible != ConfirmBtnVisible) {
				ConfirmBtn.Visible = ConfirmBtnVisible;
			}

			bool SuccessPanelVisible = SuccessPanel.Visible;
			res.ApplyResources(this.SuccessPanel, "SuccessPanel", culture);
			if(SuccessPanel.Visible != SuccessPanelVisible) {
				SuccessPanel.Visible = SuccessPanelVisible;
			}


			res.ApplyResources(this.TotalCountLabel_Imported, "TotalCountLabel_Imported", culture);
			// Cleared because SetTotalCountLabel sets this text at runtime, and the resource text
			// would not match it.
			TotalCountLabel_Imported.Text = "";

			res.ApplyResources(this.TipLabel_Imported, "TipLabel_Imported", culture);
			res.ApplyResources(this.SucceededLabel, "SucceededLabel", culture);

			bool ResPanelVisible = ResPanel.Visible;
			res.ApplyResources(this.ResPanel, "ResPanel", culture);
			if(ResPanel.Visible != ResPanelVisible) {
				ResPanel.Visible = ResPanelVisible;
			}

			string MsgRTBText = MsgRTB.Text;
			res.ApplyResources(this.MsgRTB, "MsgRTB", culture);
			if(!string.Equals(MsgRTB.Text, MsgRTBText)) {
				MsgRTB.Text = MsgRTBText;
			}


			res.ApplyResources(this.CompletedLabel, "CompletedLabel", culture);
			res.ApplyResources(this.ResTitleLabel, "ResTitleLabel", culture);

			bool ProgressPanelVisible = ProgressPanel.Visible;
			res.ApplyResources(this.ProgressPanel, "ProgressPanel", culture);
			if(ProgressPanel.Visible != ProgressPanelVisible) {
				ProgressPanel.Visible = ProgressPanelVisible;
			}

			int ProgressBarValue = ProgressBar.Value;
			res.ApplyResources(this.ProgressBar, "ProgressBar", culture);
			if(ProgressBar.Value != ProgressBarValue) {
				ProgressBar.Value = ProgressBarValue;
			}

			string ProgressLabelText = ProgressLabel.Text;
			res.ApplyResources(this.ProgressLabel, "ProgressLabel", culture);
			// If a percentage was already shown, it is rebuilt from the bar value in the new
			// culture's format instead of being restored verbatim.
			if(!string.IsNullOrEmpty(ProgressLabelText)) {
				ProgressLabel.Text = string.Format(Rain.Properties.Resources.String_GENERAL_PERCENTFORMAT, ProgressBar.Value);
			}

			string ProgressInfoLabelText = ProgressInfoLabel.Text;
			res.ApplyResources(this.ProgressInfoLabel, "ProgressInfoLabel", culture);
			if(!string.Equals(ProgressInfoLabel.Text, ProgressInfoLabelText)) {
				ProgressInfoLabel.Text = ProgressInfoLabelText;
			}

			res.ApplyResources(this.MainPanel, "MainPanel", culture);

			res.ApplyResources(this.TitleLabel, "TitleLabel", culture);

			// Keeps the close button disabled if a run in progress had disabled it.
			bool CloseBtnEnabled = CloseBtn.Enabled;
			res.ApplyResources(this.CloseBtn, "CloseBtn", culture);
			if(CloseBtn.Enabled != CloseBtnEnabled) {
				CloseBtn.Enabled = CloseBtnEnabled;
			}

			bool Progress2PanelVisible = Progress2Panel.Visible;
			res.ApplyResources(this.Progress2Panel, "Progress2Panel", culture);
			if(Progress2Panel.Visible != Progress2PanelVisible) {
				Progress2Panel.Visible = Progress2PanelVisible;
			}

			res.ApplyResources(this, "$this", culture);

			SuccessPanel.ResumeLayout(false);
			SuccessPanel.PerformLayout();
			ResPanel.ResumeLayout(false);
			ResPanel.PerformLayout();
			ProgressPanel.ResumeLayout(false);
			ProgressPanel.PerformLayout();
			MainPanel.ResumeLayout(false);
			MainPanel.PerformLayout();
			Progress2Panel.ResumeLayout(false);
			Progress2Panel.PerformLayout();
			ResumeLayout(false);
		}

		#region 公共方法
		/// <summary>
		/// Invoke runs this on the UI thread and blocks the caller until it finishes; the close
		/// button stays disabled until RunCompleted.
		/// </summary>
		public void RunProgress(int n, string info)
		{
			if(this.IsDisposed) {
				return;
			}

			if(!this.IsHandleCreated) {
				return;
			}

			this.Invoke((MethodInvoker)delegate
			{
				this.CloseBtn.Enabled = false;
				// Example: with Maximum 100, n = 100 becomes 99.
				if(n >= ProgressBar.Maximum) {
					n = ProgressBar.Maximum - 1;//显示成100之后不好
				}
				if(n > ProgressBar.Value)//进度条无法回退进度
				{
					// After the clamp, n + 1 is at most Maximum, so this is in range. Setting a
					// higher value and then lowering it makes the bar draw n at once instead of
					// animating toward it.
					ProgressBar.Value = n + 1;
					ProgressBar.Value = n;
					ProgressBar.Invalidate();
					ProgressLabel.Text = string.Format(Rain.Properties.Resources.String_GENERAL_PERCENTFORMAT, n);
					ProgressLabel.Invalidate();
				}
				// The info text changes even when n did not advance the bar.
				ProgressInfoLabel.Text = info;
				ProgressInfoLabel.Invalidate();
				// Paints the invalidated controls now rather than waiting for the message loop.
				MainPanel.Update();
			});
		}
		public void RunCompleted(List<string> msg, bool suc)
		{
			if(this.IsDisposed) {
				return;
			}

			if(!this.IsHandleCreated) {
				return;
			}

			this.Invoke((MethodInvoker)delegate
			{
				this.CloseBtn.Enabled = true;
				ProgressPanel.Visible = false;
				Progress2Panel.Visible = false;

				StringBuilder mergedMsg = new StringBuilder();
				for(int i = 0;i < msg.Count;i++) {
					mergedMsg.Append(msg[i]);
				}
				// Success is when the list is empty or every entry is empty, so ["", ""] counts as
				// success. Otherwise each entry goes on its own line, including empty ones.
				if(msg.Count == 0 || string.IsNullOrEmpty(mergedMsg.ToString())) {
					SuccessPanel.Visible = true;
				} else {
					StringBuilder newMsg = new StringBuilder();
					for(int i = 0;i < msg.Count;i++) {
						newMsg.AppendLine(msg[i]);
					}
					MsgRTB.Text = newMsg.ToString();
					// suc chooses the title and completion texts; the title is re-centred in the
					// panel from its width after the text changes.
					if(suc) {
						ResTitleLabel.Text = Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSGTITLE_PARTIALCONTENTFAILED;
						ResTitleLabel.Left = (ResPanel.Width - ResTitleLabel.Width + 1) / 2;
						CompletedLabel.Text = Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_COMPLETEDLABELTEXT_DONE;
					} else {
						ResTitleLabel.Text = Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_RESULTMSGTITLE_ANALYZEFAILED;
						ResTitleLabel.Left = (ResPanel.Width - ResTitleLabel.Width + 1) / 2;
						CompletedLabel.Text = Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_COMPLETEDLABELTEXT_FAILED;
					}
					ResPanel.Visible = true;
				}
				ConfirmBtn.Visible = true;
			});
		}

		internal void SetTotalCountLabel(string msg)
		{
			// Can be called from any thread.
			if(this.InvokeRequired) {
				this.Invoke((MethodInvoker)delegate
				{
					DoSetTotalCountLabel(msg);
				});
			} else {
				DoSetTotalCountLabel(msg);
			}
		}
		private void DoSetTotalCountLabel(string msg)
		{
			// Text appears only while SuccessPanel is visible, so a call before RunCompleted shows
			// success leaves the label empty.
			this.TotalCountLabel_Imported.Text = "";
			if(this.SuccessPanel.Visible && !string.IsNullOrEmpty(msg)) {
				TotalCountLabel_Imported.Text = msg;
				TotalCountLabel_Imported.Left = (SuccessPanel.Width - TotalCountLabel_Imported.Width) / 2;
			}
		}
		#endregion

		private void Confirm_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void Close_Click(object sender, EventArgs e)
		{
			// Also reports OK, so a caller sees the same result from the close button as from
			// confirm.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
