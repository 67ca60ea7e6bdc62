/*
 * A WinForms panel that edits one Polling problem. Two radio buttons choose single or multiple
 * choice, a spinner sets how many options may be picked, a button adds options, and a checkbox
 * toggles anonymity. Assigning Problem copies the problem's answer and anonymity into the controls
 * through UpdateUI. The event handlers push user changes back through SetBulletShapeSingle,
 * SetAnswerTip and IsAnonymous. When the code itself sets a spinner or checkbox value, it usually
 * detaches the matching handler first so the change is not echoed back to the problem. The
 * handlers use _problem without a null check, so Problem must be set before the user works the
 * controls.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Rain.Properties;

namespace Rain.Problem
{
    public partial class PollingOptions : UserControl
    {
        /// <summary>
        /// Set to true once the Load event has applied resources.
        /// </summary>
        internal bool Loaded = false;

        private Polling _problem = null;

        /// <summary>
        /// Base layout sizes in pixels at scale 1, which ResizeChildren multiplies by the given
        /// scale.
        /// </summary>
        private const int PANELTOP = 75;
        private const int PANELHEIGHT = 200;
        private const int HEIGHT = 300;
        private const int WIDTH = 230;

        public PollingOptions()
        {
            InitializeComponent();

            //禁用滚动鼠标事件，否则滚动面板时会修改数字上下限。
            opNumericUpDown.MouseWheel += DisableMouseWheel;
        }

        /// <summary>
        /// On load, the current culture's resources are applied and Loaded is set.
        /// </summary>
        private void PollingOptions_Load(object sender, EventArgs e)
        {
            ApplyResources();
            Loaded = true;
            
        }

        /// <summary>
        /// Re-applies localized resources for ResourcesManager.CurrentResourcesCulture. Applying
        /// resources can reset control values, so each stateful control's value is saved first and
        /// restored afterwards. Handlers are detached while a value is restored, so restoring does
        /// not update the problem.
        /// </summary>
        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PollingOptions));
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;
            ((System.ComponentModel.ISupportInitialize)(this.opNumericUpDown)).BeginInit();
            this.PollingSettingsPanel.SuspendLayout();
            this.SPanel.SuspendLayout();
            this.MPanel.SuspendLayout();
            this.MOptionPanel.SuspendLayout();
            this.SuspendLayout();
            // The spinner's resource entry may carry its own value; the user's value is put back
            // silently.
            decimal originalOpNumericUpDownValue = this.opNumericUpDown.Value;
            resources.ApplyResources(this.opNumericUpDown, "opNumericUpDown", culture);
            if (this.opNumericUpDown.Value != originalOpNumericUpDownValue)
            {
                this.opNumericUpDown.ValueChanged -= this.OptionNumValueChanged;
                this.opNumericUpDown.Value = originalOpNumericUpDownValue;
                this.opNumericUpDown.ValueChanged += this.OptionNumValueChanged;
            }
            resources.ApplyResources(this.maxForeLabel, "maxForeLabel", culture);
            resources.ApplyResources(this.PollingSettingsPanel, "PollingSettingsPanel", culture);
            resources.ApplyResources(this.SPanel, "SPanel", culture);
            resources.ApplyResources(this.MPanel, "MPanel", culture);
            // The count panel's visibility follows the radio choice, so the resource value must
            // not override it.
            bool originalMOptionPanelVisible = this.MOptionPanel.Visible;
            resources.ApplyResources(this.MOptionPanel, "MOptionPanel", culture);
            if (this.MOptionPanel.Visible != originalMOptionPanelVisible)
            {
                this.MOptionPanel.Visible = originalMOptionPanelVisible;
            }
            resources.ApplyResources(this.maxRearLabel, "maxRearLabel", culture);
            bool originalRadioButtonSChecked = radioButtonS.Checked;
            bool originalRadioButtonMChecked = radioButtonM.Checked;
            resources.ApplyResources(this.radioButtonS, "radioButtonS", culture);
            resources.ApplyResources(this.radioButtonM, "radioButtonM", culture);
            if (this.radioButtonS.Checked != originalRadioButtonSChecked || this.radioButtonM.Checked != originalRadioButtonMChecked)
            {
                this.radioButtonS.CheckedChanged -= this.SingleCheckedChanged;
                this.radioButtonM.CheckedChanged -= this.MultiCheckedChanged;
                this.radioButtonS.Checked = originalRadioButtonSChecked;
                this.radioButtonM.Checked = originalRadioButtonMChecked;
                this.radioButtonS.CheckedChanged += this.SingleCheckedChanged;
                this.radioButtonM.CheckedChanged += this.MultiCheckedChanged;
            }
            resources.ApplyResources(this.TipLabel_DeleteBullet, "TipLabel_DeleteBullet", culture);
            resources.ApplyResources(this.AddOptionBtn, "AddOptionBtn", culture);
            bool originalCheckboxChecked = checkBox_Anonymous.Checked;
            resources.ApplyResources(this.checkBox_Anonymous, "checkBox_Anonymous", culture);
            // When a problem is set, its anonymity flag takes precedence over the checkbox's
            // earlier state.
            if (_problem != null && originalCheckboxChecked != _problem.IsAnonymous)
            {
                originalCheckboxChecked = _problem.IsAnonymous;
            }
            if (originalCheckboxChecked != checkBox_Anonymous.Checked)
            {
                checkBox_Anonymous.CheckedChanged -= checkBox_Anonymous_CheckedChanged;
                checkBox_Anonymous.Checked = originalCheckboxChecked;
                checkBox_Anonymous.CheckedChanged += checkBox_Anonymous_CheckedChanged;
            }
            resources.ApplyResources(this.TipLabel_Anonymous, "TipLabel_Anonymous", culture);
            resources.ApplyResources(this.problemLabel, "problemLabel", culture);
            resources.ApplyResources(this.label_PollingMode, "label_PollingMode", culture);
            resources.ApplyResources(this, "$this", culture);
            ((System.ComponentModel.ISupportInitialize)(this.opNumericUpDown)).EndInit();
            this.PollingSettingsPanel.ResumeLayout(false);
            this.PollingSettingsPanel.PerformLayout();
            this.SPanel.ResumeLayout(false);
            this.SPanel.PerformLayout();
            this.MPanel.ResumeLayout(false);
            this.MPanel.PerformLayout();
            this.MOptionPanel.ResumeLayout(false);
            this.MOptionPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Sets Handled on wheel events when the arguments support it; other argument types are
        /// left alone.
        /// </summary>
        private void DisableMouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs h = e as HandledMouseEventArgs;
            if (h != null)
            {
                h.Handled = true;
            }
        }

        /// <summary>
        /// Stores the problem without calling UpdateUI, so the controls keep their designer
        /// defaults until Problem is assigned.
        /// </summary>
        public PollingOptions(Polling problem)
            : this()
        {
            this._problem = problem;
        }

        public Polling Problem
        {
            get { return _problem; }
            set
            {
                // The result is true when either side is null or the slide differs. Only then does
                // UpdateUI reset the spinner to 2 for a single-choice poll, so the same slide
                // keeps its last multiple count. Assigning null stores null and leaves the
                // controls unchanged.
                bool diffProblem = (_problem == null || value == null || _problem.ProblemSlide != value.ProblemSlide);
                _problem = value;
                if (_problem != null)
                {
                    UpdateUI(diffProblem);
                }
            }
        }

        /// <summary>
        /// Scales the base layout but keeps content from being clipped. At scale 0.5 the panel top
        /// would be 37; if the mode label ends at 40, the top becomes 45. The panel height is
        /// likewise kept past the anonymity tip. The control's height and width grow to 25 px
        /// beyond the panel when the scaled size is too small. Each value is written only when it
        /// changes.
        /// </summary>
        internal void ResizeChildren(double scale)
        {
            int tmpTop = (int)(PANELTOP * scale);
            if (tmpTop < label_PollingMode.Bottom)
            {
                tmpTop = label_PollingMode.Bottom + 5;
            }
            if (PollingSettingsPanel.Top != tmpTop)
            {
                PollingSettingsPanel.Top = tmpTop;
            }
            int tmpHeight = (int)(PANELHEIGHT * scale);
            if (tmpHeight < TipLabel_Anonymous.Bottom)
            {
                tmpHeight = TipLabel_Anonymous.Bottom + 5;
            }
            if (PollingSettingsPanel.Height != tmpHeight)
            {
                PollingSettingsPanel.Height = tmpHeight;
            }

            int tmpControlHeight = (int)(HEIGHT * scale);
            if (tmpControlHeight < PollingSettingsPanel.Bottom)
            {
                tmpControlHeight = PollingSettingsPanel.Bottom + 25;
            }
            if (this.Height != tmpControlHeight)
            {
                this.Height = tmpControlHeight;
            }

            int tmpControlWidth = (int)(WIDTH * scale);
            if (tmpControlWidth < PollingSettingsPanel.Right)
            {
                tmpControlWidth = PollingSettingsPanel.Right + 25;
            }

            if (this.Width != tmpControlWidth)
            {
                this.Width = tmpControlWidth;
            }
        }

        /// <summary>
        /// An empty or "1" answer shows single choice. Setting radioButtonS here with its handlers
        /// attached runs SingleCheckedChanged and then MultiCheckedChanged, which writes oval
        /// bullets and answer 1 back to the problem.
        /// </summary>
        private void UpdateUI(bool diffProblem)
        {
            if (string.IsNullOrEmpty(_problem.Answer) || _problem.Answer == "1")
            {
                radioButtonS.Checked = true;
                radioButtonM.Checked = false;
                if (diffProblem)
                {
                    if (opNumericUpDown.Value != new decimal(2))
                    {
                        opNumericUpDown.ValueChanged -= OptionNumValueChanged;
                        opNumericUpDown.Value = new decimal(2);
                        opNumericUpDown.ValueChanged += OptionNumValueChanged;
                    }
                }
            }
            else
            {
                try
                {
                    // Any other answer is read as the limit: it is capped at the bullet count and
                    // then clamped into the spinner range. For example, "5" with 3 bullets and a
                    // minimum of 2 shows 3. Setting the spinner fires OptionNumValueChanged.
                    int multi = Convert.ToInt32(_problem.Answer);
                    if (multi > _problem.Bullets.Count)
                    {
                        multi = _problem.Bullets.Count;
                    }
                    if (multi < opNumericUpDown.Minimum)
                    {
                        multi = (int)opNumericUpDown.Minimum;
                    }
                    else if (multi > opNumericUpDown.Maximum)
                    {
                        multi = (int)opNumericUpDown.Maximum;
                    }
                    opNumericUpDown.Value = multi;
                }
                catch
                {
                    //do nth.
                }
                // A non-numeric answer leaves the spinner unchanged but still selects multiple
                // choice. Checking radioButtonM runs MultiCheckedChanged, which sets the tip from
                // the spinner.
                radioButtonS.Checked = false;
                radioButtonM.Checked = true;
            }
            if (_problem.IsAnonymous != checkBox_Anonymous.Checked)
            {
                checkBox_Anonymous.CheckedChanged -= checkBox_Anonymous_CheckedChanged;
                checkBox_Anonymous.Checked = _problem.IsAnonymous;
                checkBox_Anonymous.CheckedChanged += checkBox_Anonymous_CheckedChanged;
            }
        }

        #region 事件处理

        /// <summary>
        /// Runs both when radioButtonM becomes checked and when it becomes unchecked. When checked,
        /// it shows the count panel, makes the bullets rectangles and clamps the spinner value to
        /// the bullet count, then to at least 2, before writing the tip. With 4 bullets and a
        /// spinner at 6 the limit becomes 4, and with one bullet it is still 2. When unchecked, it
        /// hides the panel, restores ovals and sets the answer to 1.
        /// </summary>
        private void MultiCheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton.Checked)
            {
                MOptionPanel.Visible = true;
                radioButtonS.Checked = false;
                _problem.SingleCheck = false;
                _problem.SetBulletShapeSingle(false);
                int opts = (int)opNumericUpDown.Value;
                if (opts > _problem.Bullets.Count)
                {
                    opts = _problem.Bullets.Count;
                }
                if (opts < 2)
                {
                    opts = 2;
                }
                if (opNumericUpDown.Value != opts)
                {
                    opNumericUpDown.ValueChanged -= OptionNumValueChanged;
                    opNumericUpDown.Value = opts;
                    opNumericUpDown.ValueChanged += OptionNumValueChanged;
                }
                _problem.SetAnswerTip(opts);
            }
            else
            {
                MOptionPanel.Visible = false;
                radioButtonS.Checked = true;
                _problem.SingleCheck = true;
                _problem.SetBulletShapeSingle(true);
                _problem.SetAnswerTip(1);
            }
        }

        /// <summary>
        /// After any step down, the tip is rewritten from the spinner, so the problem's answer
        /// follows the spinner.
        /// </summary>
        private void OptionNumValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numeric = sender as NumericUpDown;
            // A value above the bullet count steps back by one. That change fires this handler
            // again, so the value keeps dropping until it fits or reaches the spinner's minimum.
            if ((int)numeric.Value > _problem.Bullets.Count && numeric.Value > numeric.Minimum)
            {
                numeric.Value--;
            }
            _problem.SetAnswerTip((int)numeric.Value);
        }

        /// <summary>
        /// Options are added by the problem itself; this handler does not change the spinner or the
        /// answer.
        /// </summary>
        private void AddOptionBtn_Click(object sender, EventArgs e)
        {
            _problem.AddOptions();
        }

        /// <summary>
        /// Keeps the two radio buttons opposite. The resulting change of radioButtonM runs
        /// MultiCheckedChanged, which updates the problem.
        /// </summary>
        private void SingleCheckedChanged(object sender, EventArgs e)
        {
            this.radioButtonM.Checked = !this.radioButtonS.Checked;
        }

        /// <summary>
        /// Acts only when the box disagrees with the problem. After the problem has been sent, a
        /// warning is shown and the box reverts silently. Before sending, the change applies
        /// directly once the first-use confirmation has been recorded.
        /// </summary>
        private void checkBox_Anonymous_CheckedChanged(object sender, EventArgs e)
        {
            if (_problem.IsAnonymous != checkBox_Anonymous.Checked)
            {
                #region 发布后的警告

                if (_problem.IsSend)
                {
                    //发布后修改匿名
                    MessageRainForm.ShowDialog(Resources.String_RAINPROBLEM_WARNING_CHANGEPOLLINGANONYMOUSNESS, "", false);

                    if (_problem.IsAnonymous != checkBox_Anonymous.Checked)
                    {
                        checkBox_Anonymous.CheckedChanged -= checkBox_Anonymous_CheckedChanged;
                        checkBox_Anonymous.Checked = _problem.IsAnonymous;
                        checkBox_Anonymous.CheckedChanged += checkBox_Anonymous_CheckedChanged;
                    }
                }

                #endregion
                else //未发布
                {
                    if (Settings.Default.FUNCCONFIRMED_ANONYMOUSPOLL)
                    {
                        _problem.IsAnonymous = checkBox_Anonymous.Checked;
                    }
                    else
                    {
                        #region 第一次使用调查功能的警告

                        try
                        {
                            // The confirmation flag is stored before the dialog opens, so the
                            // first-use prompt appears once even if the user cancels. Save
                            // failures are ignored, and the flag stays set in memory.
                            Settings.Default.FUNCCONFIRMED_ANONYMOUSPOLL = true;
                            Settings.Default.Save();
                        }
                        catch
                        {
                        }

                        if (MessageRainForm.ShowDialog(Resources.String_RAINPROBLEM_WARNING_FIRSTTIMECHANGEPOLLINGANONYMOUSNESS, "", true) == System.Windows.Forms.DialogResult.OK)
                        {
                            _problem.IsAnonymous = checkBox_Anonymous.Checked;
                        }
                        else
                        {
                            // Cancelling the first-use prompt reverts the box without firing this
                            // handler again.
                            if (_problem.IsAnonymous != checkBox_Anonymous.Checked)
                            {
                                checkBox_Anonymous.CheckedChanged -= checkBox_Anonymous_CheckedChanged;
                                checkBox_Anonymous.Checked = _problem.IsAnonymous;
                                checkBox_Anonymous.CheckedChanged += checkBox_Anonymous_CheckedChanged;
                            }
                        }

                        #endregion
                    }
                }
            }
        } 
        #endregion
    }
}
