/*
 * Shows a borderless dialog where the user picks either a Word document import or text input. The
 * choice comes back through DialogResult and the public FileName field, which is null for text
 * input. On load the form reapplies localized resources for the current culture and listens for
 * culture changes until it closes. Each reapplication keeps the runtime visibility and checked
 * state that the resource pass would overwrite, resyncs the checkbox from settings, then resizes
 * the form. The bottom panel appears only while the add-in reports a login, and dragging the main
 * panel with the left button moves the window.
 */
namespace Rain.ProblemImport {
    using Rain;
    using Rain.Properties;

    using RainForms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ImportForm : ShadowForm {
        /// <summary>
        /// Extra pixels added below the lowest shown control of the bottom panel whenever the form
        /// height is computed.
        /// </summary>
        private int _bottomDelta = 14;
        /// <summary>
        /// Holds the chosen document path after an OK from the document picker, or null after the
        /// text input choice; callers read it once the dialog returns OK.
        /// </summary>
        public string FileName;
        /// <summary>
        /// True between a left-button press on the main panel and the release, or a press with any
        /// other button.
        /// </summary>
        private bool _mouseDown;
        /// <summary>
        /// Last cursor position in screen coordinates, used as the base for each drag step's
        /// offset.
        /// </summary>
        private Point _mouseLocation_Screen;

        public ImportForm() {
            this.InitializeComponent();
            this.SkinMobile = true;
            _mouseLocation_Screen = Point.Empty;
            _mouseDown = false;
            // Any failure reading the setting is swallowed, so the checkbox keeps the checked
            // default set in InitializeComponent.
            try {
                this.ImprovementPlanCheckBox.Checked = Settings.Default.IMPROVEMENTPLAN;
            } catch {
            }
        }

        private void ImportForm_Load(object sender, EventArgs e) {
            this.ApplyResources();
            // Pairs with the unsubscribe in ImportForm_FormClosed; the handler stays attached for
            // as long as the form is open.
            ResourcesManager.CultureChanged += this.ResourcesManager_CultureChanged;
        }

        private void ResourcesManager_CultureChanged(object sender, EventArgs e) {
            this.ApplyResources();
        }

        private void ImportForm_FormClosed(object sender, FormClosedEventArgs e) {
            ResourcesManager.CultureChanged -= this.ResourcesManager_CultureChanged;
        }

        private void ApplyResources() {
            // Applying resources for a culture reloads localized text and layout, but it can also
            // reset Visible and Checked to their stored values, so those are saved before and
            // restored after.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportForm));
            var culture = ResourcesManager.CurrentResourcesCulture;
            this.MainPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            ((ISupportInitialize)(this.TextPic)).BeginInit();
            ((ISupportInitialize)(this.DocPic)).BeginInit();
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this", culture);
            // 
            // MainPanel
            // 
            resources.ApplyResources(this.MainPanel, "MainPanel", culture);
            // 
            // CloseBtn
            // 
            resources.ApplyResources(this.CloseBtn, "CloseBtn", culture);
            // 
            // TextPic
            // 
            resources.ApplyResources(this.TextPic, "TextPic", culture);
            // Sets the normal picture again after the reload, so a hover image from before does
            // not remain.
            this.TextPic.Image = global::Rain.Properties.Resources.text_input;
            // 
            // DocPic
            // 
            resources.ApplyResources(this.DocPic, "DocPic", culture);
            this.DocPic.Image = global::Rain.Properties.Resources.doc_input;
            // 
            // ImprovementPlanDetailsLabel
            // 
            var localImprovementPlanDetailsLabelVisible = this.ImprovementPlanDetailsLabel.Visible;
            resources.ApplyResources(this.ImprovementPlanDetailsLabel, "ImprovementPlanDetailsLabel", culture);
            // Restoring Visible keeps the details section expanded or folded as the user left it.
            if(this.ImprovementPlanDetailsLabel.Visible != localImprovementPlanDetailsLabelVisible) {
                this.ImprovementPlanDetailsLabel.Visible = localImprovementPlanDetailsLabelVisible;
            }
            // 
            // ImprovementPlanShowDetailsLabel
            // 
            resources.ApplyResources(this.ImprovementPlanShowDetailsLabel, "ImprovementPlanShowDetailsLabel", culture);
            // 
            // ImprovementPlanCheckBox
            // 
            var localImprovementPlanCheckBoxChecked = this.ImprovementPlanCheckBox.Checked;
            resources.ApplyResources(this.ImprovementPlanCheckBox, "ImprovementPlanCheckBox", culture);
            // Restoring Checked keeps the user's choice; if the value changes here, CheckedChanged
            // fires but saves only when the value differs from the stored setting.
            if(this.ImprovementPlanCheckBox.Checked != localImprovementPlanCheckBoxChecked) {
                this.ImprovementPlanCheckBox.Checked = localImprovementPlanCheckBoxChecked;
            }
            // 
            // BottomPanel
            // 
            var localBottomPanelVisible = this.BottomPanel.Visible;
            resources.ApplyResources(this.BottomPanel, "BottomPanel", culture);
            if(this.BottomPanel.Visible != localBottomPanelVisible) {
                this.BottomPanel.Visible = localBottomPanelVisible;
            }
            this.MainPanel.ResumeLayout(false);
            this.BottomPanel.ResumeLayout(false);
            this.BottomPanel.PerformLayout();
            ((ISupportInitialize)(this.TextPic)).EndInit();
            ((ISupportInitialize)(this.DocPic)).EndInit();
            this.ResumeLayout(false);
            // Settings are resynced before ResetUI, because ResetUI computes the height from the
            // controls' restored state.
            this.ResetSettingsData();
            this.ResetUI();
        }

        private void ResetSettingsData() {
            try {
                if(this.ImprovementPlanCheckBox.Checked != Settings.Default.IMPROVEMENTPLAN) {
                    this.ImprovementPlanCheckBox.Checked = Settings.Default.IMPROVEMENTPLAN;
                }
            } catch {
            }
        }

        private void ResetUI() {
            if(Globals.ThisAddIn.IsLogin) {
                if(!this.BottomPanel.Visible) {
                    this.BottomPanel.Visible = true;
                }
                if(!this.ImprovementPlanDetailsLabel.Visible) {
                    // Height minus MainPanel.Height gives the part of the form outside the main
                    // panel; adding the panel top, the checkbox bottom and the padding fits the
                    // folded view, e.g. 300 - 280 + 200 + 30 + 14 = 264.
                    var localHeight = this.Height - MainPanel.Height + this.BottomPanel.Top + this.ImprovementPlanCheckBox.Bottom + this._bottomDelta;
                    if(this.Height != localHeight) {
                        this.Height = localHeight;
                    }
                    if(this.ImprovementPlanShowDetailsLabel.Text != Resources.String_LINKLABEL_DETAILS) {
                        this.ImprovementPlanShowDetailsLabel.Text = Resources.String_LINKLABEL_DETAILS;
                    }
                }
                else {
                    // Same computation as the folded case, but it ends at the details label so the
                    // expanded text fits.
                    var localHeight = this.Height - MainPanel.Height + this.BottomPanel.Top + this.ImprovementPlanDetailsLabel.Bottom + this._bottomDelta;
                    if(this.Height != localHeight) {
                        this.Height = localHeight;
                    }
                    if(this.ImprovementPlanShowDetailsLabel.Text != Resources.String_LINKLABEL_FOLD) {
                        this.ImprovementPlanShowDetailsLabel.Text = Resources.String_LINKLABEL_FOLD;
                    }
                }
            } else {
                // When logged out, the form is cut off at the top of the bottom panel; this step
                // can only shrink the form, never grow it.
                var localHeight = this.Height - MainPanel.Height + this.BottomPanel.Top;
                if(this.Height > localHeight) {
                    this.Height = localHeight;
                }
                if(this.BottomPanel.Visible) {
                    this.BottomPanel.Visible = false;
                }
            }
        }

        private void Import_Click(object sender, EventArgs e) {
            // Without Word the user gets a prompt and the dialog stays open, so text input is
            // still available.
            if(!WordAppUtils.HasWordApp()) {
                MessageBoxManager.Show(Rain.Properties.Resources.String_RAINPROBLEM_IMPORT_WORDNOTFOUND_TEXT, Resources.String_GENERAL_PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Rain.Properties.Resources.String_GENERAL_OPEN;
            openFileDialog.Filter = Rain.Properties.Resources.String_OPENFILEDIALOG_FILTER_WORD;
            openFileDialog.RestoreDirectory = true;
            if(openFileDialog.ShowDialog() == DialogResult.OK) {
                FileName = openFileDialog.FileName.ToString();
                // Setting DialogResult closes the modal form; if the file dialog is cancelled,
                // nothing changes and this form stays open.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void TextInput_Click(object sender, EventArgs e) {
            // A null FileName is how the caller tells text input apart from a document import.
            this.FileName = null;
            this.DialogResult = DialogResult.OK;
        }

        private void Close_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
        }

        private void DocInput_MouseEnter(object sender, EventArgs e) {
            DocPic.Image = global::Rain.Properties.Resources.doc_input_c;
        }

        private void DocInput_MouseLeave(object sender, EventArgs e) {
            DocPic.Image = global::Rain.Properties.Resources.doc_input;
        }

        private void TextInput_MouseEnter(object sender, EventArgs e) {
            TextPic.Image = global::Rain.Properties.Resources.text_input_c;
        }

        private void TextInput_MouseLeave(object sender, EventArgs e) {
            TextPic.Image = global::Rain.Properties.Resources.text_input;
        }

        private void ImprovementPlanShowDetailsLabel_Click(object sender, EventArgs e) {
            // The current height decides the branch, not the label's Visible flag: a form shorter
            // than the bottom of the details label counts as folded and is expanded; otherwise it
            // folds back to the checkbox.
            if(this.Height < (this.Height - MainPanel.Height + this.BottomPanel.Top + this.ImprovementPlanDetailsLabel.Bottom)) {
                this.Height = this.Height - MainPanel.Height + this.BottomPanel.Top + this.ImprovementPlanDetailsLabel.Bottom + this._bottomDelta;
                this.ImprovementPlanDetailsLabel.Visible = true;
                this.ImprovementPlanShowDetailsLabel.Text = Resources.String_LINKLABEL_FOLD;
            } else {
                this.Height = this.Height - MainPanel.Height + this.BottomPanel.Top + this.ImprovementPlanCheckBox.Bottom + this._bottomDelta;
                this.ImprovementPlanDetailsLabel.Visible = false;
                this.ImprovementPlanShowDetailsLabel.Text = Resources.String_LINKLABEL_DETAILS;
            }
        }

        private void ImprovementPlanCheckBox_CheckedChanged(object sender, EventArgs e) {
            try {
                // The comparison skips saving when the change came from syncing with the stored
                // value, as in ResetSettingsData or ApplyResources.
                if(Settings.Default.IMPROVEMENTPLAN != this.ImprovementPlanCheckBox.Checked) {
                    Settings.Default.IMPROVEMENTPLAN = this.ImprovementPlanCheckBox.Checked;
                    Settings.Default.Save();
                }
            } catch {
                // If saving fails, the checkbox goes back to the stored value; this raises
                // CheckedChanged again, which then finds no difference and does not save.
                this.ResetSettingsData();
            }
        }

        internal void BeginDrag() {
            this._mouseLocation_Screen = Control.MousePosition;
            this._mouseDown = true;
        }

        internal void EndDrag() {
            this._mouseDown = false;
        }

        /// <summary>
        /// Moves the form by the cursor's screen offset since the last step, then stores the new
        /// position. Screen coordinates keep the offset correct while the form moves under the
        /// cursor.
        /// </summary>
        internal void MoveWithMouse() {
            if(this._mouseDown) {
                Point mp = Control.MousePosition;
                if(mp != this._mouseLocation_Screen) {
                    this.Location = new Point(this.Location.X + (mp.X - this._mouseLocation_Screen.X), this.Location.Y + (mp.Y - this._mouseLocation_Screen.Y));
                    this._mouseLocation_Screen = mp;
                }
            }
        }

        private void MainPanel_MouseDown(object sender, MouseEventArgs e) {
            // A press with any other button ends a drag that is in progress.
            if(e.Button == MouseButtons.Left) {
                this.BeginDrag();
            } else {
                this.EndDrag();
            }
        }

        private void MainPanel_MouseUp(object sender, MouseEventArgs e) {
            this.EndDrag();
        }

        private void MainPanel_MouseMove(object sender, MouseEventArgs e) {
            // Dragging continues only while the left button is held during the move.
            if(e.Button == MouseButtons.Left) {
                this.MoveWithMouse();
            }
        }

        private void CloseBtn_MouseEnter(object sender, EventArgs e) {
            // Hover swaps to the highlighted close image, and the matching MouseLeave handler
            // restores the normal one.
            this.CloseBtn.BackgroundImage = global::Rain.Properties.Resources.close_dialog_hover;
        }

        private void CloseBtn_MouseLeave(object sender, EventArgs e) {
            this.CloseBtn.BackgroundImage = global::Rain.Properties.Resources.close_dialog;
        }
    }
}
