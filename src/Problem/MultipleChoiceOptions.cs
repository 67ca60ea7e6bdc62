/*
 * A WinForms user control that edits the interactive-question settings of a slide. It reads the
 * problem's TypeTag and hosts one editor: the single-answer or multi-answer option panel goes
 * inside groupPanel, and the polling or subjective-question control goes inside mainPanel. It then
 * sizes the nested split containers and panels around that editor and mirrors score, half score,
 * score mode and remark between the controls and the RainProblem. Assigning Problem is the entry
 * point: UpdatePanelControls swaps children, the Resize methods lay them out, and UpdatePanel
 * copies values into the controls. The event handlers write user edits back, and they detach
 * themselves whenever a control is set from code so they do not run again. Choosing another type
 * in the type combo retags the PowerPoint slide and its shapes, drops the slide from the add-in's
 * problem table and has the add-in process the slide again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Rain.Problem
{
    /// <summary>
    /// PPT 互动题编辑控件类（单选题 | 多选题 | 投票题 | 主观题）：<br/>
    /// 提供编辑互动题页面属性（题型、分值、评分方式、备注等）的各种可视控件。
    /// </summary>
    public partial class MultipleChoiceOptions : UserControl
    {
        /// <summary>
        /// 当前编辑的 <see cref="RainProblem"/> 对象
        /// </summary>
        private RainProblem _problem;
        /// <summary>
        /// The getter returns the field unchanged; all the work happens in the setter, which
        /// reselects the hosted editor, relays out the control and refreshes the displayed values.
        /// </summary>
        public RainProblem Problem
        {
            get
            {
                return _problem;
            }
            set
            {
                bool needClear = true;
                // needClear stays true on the first assignment and whenever the type changes. For
                // example, going from "MultipleChoice" to "Polling" empties both host panels,
                // while loading another "MultipleChoice" problem keeps singleAnswerPanel attached.
                if (_problem != null && value != null && _problem.TypeTag == value.TypeTag)
                {
                    needClear = false;
                }
                _problem = value;
                // Children are swapped before any sizing because the resize steps below read the
                // sizes of whatever is now hosted.
                UpdatePanelControls(needClear);
                // The same height scale is passed to every resize step, so all base sizes grow
                // together.
                double heightScale = Utils.GetHeightScale_Real();
                switch (_problem.TypeTag)
                {
                    case "MultipleChoice":
                        // The editor receives its problem before ResizeChildren, which reads this
                        // panel's Width and Height.
                        singleAnswerPanel.Problem = _problem as MultipleChoiceSA;
                        // Setting SelectedIndex raises
                        // comboBox_SwitchProblemType_SelectedIndexChanged. That handler returns at
                        // once because _problem already has the TypeTag matching this index, so
                        // the slide is not retagged.
                        if (comboBox_SwitchProblemType.SelectedIndex != MCTYPEINDEX_SA)
                        {
                            comboBox_SwitchProblemType.SelectedIndex = MCTYPEINDEX_SA;
                        }
                        // false keeps the score-mode half of splitContainer_Score collapsed, so
                        // single-answer problems show only the score box.
                        ResizeChildren(heightScale, false, singleAnswerPanel);
                        // true expands the type-switch row above the settings so the user can
                        // convert the problem.
                        ResizeContainer(true);
                        break;
                    case "MultipleChoiceMA":
                        multiAnswerPanel.Problem = _problem as MultipleChoiceMA;
                        if (comboBox_SwitchProblemType.SelectedIndex != MCTYPEINDEX_MA)
                        {
                            comboBox_SwitchProblemType.SelectedIndex = MCTYPEINDEX_MA;
                        }
                        // Multi-answer is the only case that expands the score-mode and half-score
                        // section.
                        ResizeChildren(heightScale, true, multiAnswerPanel);
                        ResizeContainer(true);
                        break;
                    case "Polling":
                        // The polling control is sized first, and mainPanel then takes its size.
                        // The settings panel and the outer container are then fitted to mainPanel.
                        pollingOptionsControl.ResizeChildren(heightScale);
                        if(mainPanel.Height != pollingOptionsControl.Height)
                        {
                            mainPanel.Height = pollingOptionsControl.Height;
                        }
                        if (mainPanel.Width != pollingOptionsControl.Width)
                        {
                            mainPanel.Width = pollingOptionsControl.Width;
                        }
                        pollingOptionsControl.Problem = _problem as Polling;
                        if (comboBox_SwitchProblemType.SelectedIndex != MCTYPEINDEX_POLL)
                        {
                            comboBox_SwitchProblemType.SelectedIndex = MCTYPEINDEX_POLL;
                        }
                        // Polling shows neither score nor remark areas, so the settings panel is
                        // exactly the size of mainPanel.
                        if (panel_ProblemSettings.Width != mainPanel.Width)
                        {
                            panel_ProblemSettings.Width = mainPanel.Width;
                        }
                        if (panel_ProblemSettings.Height != mainPanel.Height)
                        {
                            panel_ProblemSettings.Height = mainPanel.Height;
                        }
                        ResizeContainer(true);
                        break;
                    case "ShortAnswer":
                        // The score row is sized with its score-mode half collapsed, leaving only
                        // the score box.
                        ResizeScoreContainer(heightScale, false);
                        // childWidth collects the widest of the score row, mainPanel and the
                        // remark panel, and that maximum becomes the settings panel width.
                        int childWidth = splitContainer_Score.Width;
                        int remarkHeight, remarkMaxHeight;
                        // The subjective control reports where the remark panel should start and
                        // the greatest height it may take; both values feed ResizeRemarkPanel.
                        subjectiveQuestionControl.ResizeChildren(heightScale, out remarkHeight, out remarkMaxHeight);
                        if (mainPanel.Height != subjectiveQuestionControl.Height)
                        {
                            mainPanel.Height = subjectiveQuestionControl.Height;
                        }
                        if (mainPanel.Width != subjectiveQuestionControl.Width)
                        {
                            mainPanel.Width = subjectiveQuestionControl.Width;
                        }
                        if (mainPanel.Width > childWidth)
                        {
                            childWidth = mainPanel.Width;
                        }
                        // 由于简答题有备注区，故需要设定备注区的位置和最大高度
                        ResizeRemarkPanel(heightScale, remarkHeight, remarkMaxHeight);
                        // The remark panel width may exceed the others because of its tip label.
                        if (AddRemarkPanel.Width > childWidth)
                        {
                            childWidth = AddRemarkPanel.Width;
                        }
                        subjectiveQuestionControl.Problem = _problem as SubjectiveQuestion;
                        if (panel_ProblemSettings.Width != childWidth)
                        {
                            panel_ProblemSettings.Width = childWidth;
                        }
                        // Height is taken from mainPanel alone, not from AddRemarkPanel.Bottom as
                        // in the choice cases.
                        if (panel_ProblemSettings.Height != mainPanel.Height)
                        {
                            panel_ProblemSettings.Height = mainPanel.Height;
                        }
                        // false collapses the type-switch row, so a short-answer problem cannot be
                        // converted from this control; the combo lists only the three choice
                        // types.
                        ResizeContainer(false);
                        break;
                    default:
                        break;
                }
                // Values are copied into the controls only after layout, and UpdatePanel fills
                // only the sections that were left visible.
                UpdatePanel();
            }
        }

        // 选择题图片框的布局数据
        internal const int RADIO_LEFT = 3;
        /// <summary>
        /// Within this control, RADIO_GAP multiplied by the scale is the spare width kept to the
        /// right of an option editor inside groupPanel.
        /// </summary>
        internal const int RADIO_GAP = 40;
        internal const int RADIO_TOP = 3;
        internal const int RADIO_WIDTH = 34;
        internal const int RADIO_HEIGHT = 21;

        internal const int INTERVAL = 4;

        /// <summary>
        /// These are base sizes at scale 1.0 that ResizeChildren multiplies. At scale 1.5,
        /// groupPanel starts at 300 × 187, because 125 × 1.5 = 187.5 is truncated.
        /// </summary>
        internal const int OPTIONSPANEL_WIDTH = 200;        // 选项栏的基础宽度
        internal const int OPTIONSPANEL_HEIGHT = 125;        // 选项栏的基础高度
        /// <summary>
        /// At scale 1.5 the remark area is 384 high unless ResizeRemarkPanel is given a smaller
        /// maximum.
        /// </summary>
        internal const int REMARKPANEL_HEIGHT = 256;        // 备注区基础高度

        /// <summary>
        /// Indexes into comboBox_ScoreMode, and they must match the order in which its two resource
        /// strings are added. SetScoreMode maps index 0 to "SCOREMODE_ALLANSWERREQUIRED" and index
        /// 1 to "SCOREMODE_HALFALLOWED".
        /// </summary>
        private const int SCOREMODEINDEX_STRICT = 0;
        private const int SCOREMODEINDEX_HALFALLOWED = 1;

        /// <summary>
        /// Indexes into comboBox_SwitchProblemType, whose items the constructor and ApplyResources
        /// add in exactly this order.
        /// </summary>
        private const int MCTYPEINDEX_SA = 0;
        private const int MCTYPEINDEX_MA = 1;
        private const int MCTYPEINDEX_POLL = 2;

        // 子编辑容器
        private MultiChoiceSPanel singleAnswerPanel;
        /// <summary>
        /// All four editors are created once in the constructor and reused; only which host panel
        /// contains them changes.
        /// </summary>
        private MultiChoiceMPanel multiAnswerPanel;
        private PollingOptions pollingOptionsControl;
        private SubjectiveQuestionControl subjectiveQuestionControl;

        /// <summary>
        /// Re-applies localized resources for the chosen culture. Applying resources can reset
        /// Visible, Checked, values, maximums, item lists and selections as well as text and sizes,
        /// so each of these is saved first and restored afterwards. Layout stays suspended
        /// throughout, and at the end Problem is reassigned so sizes and values are recomputed for
        /// the new fonts and text.
        /// </summary>
        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleChoiceOptions));
            // The culture comes from ResourcesManager rather than from the thread's UI culture.
            System.Globalization.CultureInfo culture = ResourcesManager.CurrentResourcesCulture;
            // 暂停布局逻辑
            groupPanel.SuspendLayout();
            // Layout is suspended here and resumed at the end in the same nesting as
            // InitializeComponent, so no intermediate layouts run while resources change sizes.
            mainPanel.SuspendLayout();
            panel_ProblemSettings.SuspendLayout();
            AddRemarkPanel.SuspendLayout();
            Remark_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Score)).BeginInit();
            this.splitContainer_Score.Panel1.SuspendLayout();
            this.splitContainer_Score.Panel2.SuspendLayout();
            this.splitContainer_Score.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Score)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_HalfScore)).BeginInit();
            panel_Options.SuspendLayout();
            panel_ProblemType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            splitContainer.Panel1.SuspendLayout(); 
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 内容应用
            if (pollingOptionsControl != null && pollingOptionsControl.Loaded)
            {
                // Each child editor localizes itself, but only once it has loaded.
                pollingOptionsControl.ApplyResources();
            }
            if(subjectiveQuestionControl != null && subjectiveQuestionControl.Loaded)
            {
                subjectiveQuestionControl.ApplyResources();
            }

            bool visible;
            resources.ApplyResources(panel_ProblemSettings, "panel_ProblemSettings", culture);
            // 编辑区
            visible = AddRemarkPanel.Visible;
            // Visibility here is runtime state set by SetScoreVisible and Remark_CheckedChanged,
            // so the designer value from resources must not replace it.
            resources.ApplyResources(AddRemarkPanel, "AddRemarkPanel", culture);
            if(AddRemarkPanel.Visible != visible)
            {
                AddRemarkPanel.Visible = visible;
            }
            visible = RemarkTip_label.Visible;
            resources.ApplyResources(RemarkTip_label, "RemarkTip_label", culture);
            if (RemarkTip_label.Visible != visible)
            {
                RemarkTip_label.Visible = visible;
            }
            visible = Remark_panel.Visible;
            resources.ApplyResources(Remark_panel, "Remark_panel", culture);
            if (Remark_panel.Visible != visible)
            {
                Remark_panel.Visible = visible;
            }
            visible = RemarkTextBox.Visible;
            resources.ApplyResources(RemarkTextBox, "RemarkTextBox", culture);
            if (RemarkTextBox.Visible != visible)
            {
                RemarkTextBox.Visible = visible;
            }
            visible = Remark_checkBox.Visible;
            // Checked is saved too. Restoring it raises Remark_CheckedChanged, which writes that
            // same value back to Problem.HasRemark and re-syncs the text box.
            bool wasChecked = Remark_checkBox.Checked;
            resources.ApplyResources(Remark_checkBox, "Remark_checkBox", culture);
            if (Remark_checkBox.Visible != visible)
            {
                Remark_checkBox.Visible = visible;
            }
            if (Remark_checkBox.Checked != wasChecked)
            {
                Remark_checkBox.Checked = wasChecked;
            }
            visible = splitContainer_Score.Visible;
            // Panel2Collapsed records whether the score-mode section is shown; only multi-answer
            // problems expand it.
            bool panel2Collapsed = splitContainer_Score.Panel2Collapsed;
            resources.ApplyResources(splitContainer_Score, "splitContainer_Score", culture);
            if (splitContainer_Score.Visible != visible)
            {
                splitContainer_Score.Visible = visible;
            }
            if (splitContainer_Score.Panel2Collapsed != panel2Collapsed)
            {
                splitContainer_Score.Panel2Collapsed = panel2Collapsed;
            }
            visible = panel_Options.Visible;
            resources.ApplyResources(panel_Options, "panel_Options", culture);
            if (panel_Options.Visible = visible)
            {
                panel_Options.Visible = visible;
            }
            resources.ApplyResources(label_DeleteOpt, "label_DeleteOpt", culture);
            // Only the first child of each host panel is saved. After resources are applied, the
            // host is cleared and given back just that editor.
            Control tmp = groupPanel.Controls.Count > 0 ? groupPanel.Controls[0] : null;
            resources.ApplyResources(groupPanel, "groupPanel", culture);
            if(tmp != null)
            {
                groupPanel.Controls.Clear();
                groupPanel.Controls.Add(tmp);
            }
            resources.ApplyResources(problemLabel, "problemLabel", culture);
            tmp = mainPanel.Controls.Count > 0 ? mainPanel.Controls[0] : null;
            resources.ApplyResources(mainPanel, "mainPanel", culture);
            if (tmp != null)
            {
                mainPanel.Controls.Clear();
                mainPanel.Controls.Add(tmp);
            }
            // 分栏
            resources.ApplyResources(panel_ProblemType, "panel_ProblemType", culture);
            // The selection is saved, and the handler is detached so that rewriting item text and
            // restoring the index do not start a type change and slide retagging.
            int selectedIndex = comboBox_SwitchProblemType.SelectedIndex;
            resources.ApplyResources(comboBox_SwitchProblemType, "comboBox_SwitchProblemType", culture);
            comboBox_SwitchProblemType.SelectedIndexChanged -= comboBox_SwitchProblemType_SelectedIndexChanged;
            // If the three items are still present their text is replaced in place; otherwise the
            // list is rebuilt in MCTYPEINDEX order.
            if (comboBox_SwitchProblemType.Items.Count > 2)
            {
                comboBox_SwitchProblemType.Items[0] = Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICESA_TEXT;
                comboBox_SwitchProblemType.Items[1] = Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICEMA_TEXT;
                comboBox_SwitchProblemType.Items[2] = Properties.Resources.String_RAINPROBLEM_TYPE_POLLING;
            }
            else
            {
                comboBox_SwitchProblemType.Items.Clear();
                comboBox_SwitchProblemType.Items.Add(Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICESA_TEXT);
                comboBox_SwitchProblemType.Items.Add(Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICEMA_TEXT);
                comboBox_SwitchProblemType.Items.Add(Properties.Resources.String_RAINPROBLEM_TYPE_POLLING);
            }
            // This restores the saved index, which is -1 when nothing was selected.
            if (comboBox_SwitchProblemType.SelectedIndex != selectedIndex)
            {
                comboBox_SwitchProblemType.SelectedIndex = selectedIndex;
            }
            comboBox_SwitchProblemType.SelectedIndexChanged += comboBox_SwitchProblemType_SelectedIndexChanged;
            resources.ApplyResources(label_SwitchProblemType, "label_SwitchProblemType", culture);
            // This stores the state of the type-switch row (Panel1Collapsed) in the reused local.
            panel2Collapsed = splitContainer.Panel1Collapsed;
            resources.ApplyResources(splitContainer, "splitContainer", culture);
            if (splitContainer.Panel1Collapsed != panel2Collapsed)
            {
                splitContainer.Panel1Collapsed = panel2Collapsed;
            }
            // The score is restored with its handler detached, so the problem's score is not
            // rewritten and its tip is not reset.
            decimal value = numericUpDown_Score.Value;
            resources.ApplyResources(numericUpDown_Score, "numericUpDown_Score", culture);
            if (numericUpDown_Score.Value != value)
            {
                numericUpDown_Score.ValueChanged -= numericUpDown_Score_ValueChanged;
                numericUpDown_Score.Value = value;
                numericUpDown_Score.ValueChanged += numericUpDown_Score_ValueChanged;
            }
            resources.ApplyResources(scoreLabel, "scoreLabel", culture);
            visible = numericUpDown_HalfScore.Visible;
            value = numericUpDown_HalfScore.Value;
            // Maximum is saved as well because it is derived from the problem's score (score −
            // 0.1), and resources may reset it.
            decimal maxValue = numericUpDown_HalfScore.Maximum;
            resources.ApplyResources(numericUpDown_HalfScore, "numericUpDown_HalfScore", culture);
            if (numericUpDown_HalfScore.Visible != visible)
            {
                numericUpDown_HalfScore.Visible = visible;
            }
            if (numericUpDown_HalfScore.Value != value || numericUpDown_HalfScore.Maximum != maxValue)
            {
                numericUpDown_HalfScore.ValueChanged -= numericUpDown_HalfScore_ValueChanged;
                // Maximum is restored before Value so the restored value fits the range;
                // NumericUpDown throws when Value is set above Maximum.
                numericUpDown_HalfScore.Maximum = maxValue;
                numericUpDown_HalfScore.Value = value;
                numericUpDown_HalfScore.ValueChanged += numericUpDown_HalfScore_ValueChanged;
            }
            visible = label_HalfScore_Unit.Visible;
            resources.ApplyResources(label_HalfScore_Unit, "label_HalfScore_Unit", culture);
            if (label_HalfScore_Unit.Visible != visible)
            {
                label_HalfScore_Unit.Visible = visible;
            }
            visible = label_HalfScore.Visible;
            resources.ApplyResources(label_HalfScore, "label_HalfScore", culture);
            if (label_HalfScore.Visible != visible)
            {
                label_HalfScore.Visible = visible;
            }
            selectedIndex = comboBox_ScoreMode.SelectedIndex;
            resources.ApplyResources(comboBox_ScoreMode, "comboBox_ScoreMode", culture);
            comboBox_ScoreMode.SelectedIndexChanged -= comboBox_ScoreMode_SelectedIndexChanged;
            // The two score-mode texts are reloaded for the culture, keeping the order of the
            // SCOREMODEINDEX constants.
            if (comboBox_ScoreMode.Items.Count == 2)
            {
                comboBox_ScoreMode.Items[0] = resources.GetString("comboBox_ScoreMode.Items", culture);
                comboBox_ScoreMode.Items[1] = resources.GetString("comboBox_ScoreMode.Items1", culture);
            }
            else
            {
                comboBox_ScoreMode.Items.Clear();
                comboBox_ScoreMode.Items.Add(resources.GetString("comboBox_ScoreMode.Items", culture));
                comboBox_ScoreMode.Items.Add(resources.GetString("comboBox_ScoreMode.Items1", culture));

            }
            if (comboBox_ScoreMode.SelectedIndex != selectedIndex)
            {
                comboBox_ScoreMode.SelectedIndex = selectedIndex;
            }
            comboBox_ScoreMode.SelectedIndexChanged += comboBox_ScoreMode_SelectedIndexChanged;
            resources.ApplyResources(label_ScoreModeTip, "label_ScoreModeTip", culture);
            resources.ApplyResources(label_ScoreMode, "label_ScoreMode", culture);
            resources.ApplyResources(this, "$this", culture);
            // 特别地
            singleAnswerPanel.Font = this.Font;
            // The option editors are created in code rather than by the designer, so they receive
            // the reapplied font explicitly, as singleAnswerPanel does just above.
            multiAnswerPanel.Font = this.Font;
            // 恢复布局逻辑
            groupPanel.ResumeLayout(false);
            groupPanel.PerformLayout();
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            panel_ProblemSettings.ResumeLayout(false);
            AddRemarkPanel.ResumeLayout(false);
            AddRemarkPanel.PerformLayout();
            Remark_panel.ResumeLayout(false);
            Remark_panel.PerformLayout();
            this.splitContainer_Score.Panel1.ResumeLayout(false);
            this.splitContainer_Score.Panel1.PerformLayout();
            this.splitContainer_Score.Panel2.ResumeLayout(false);
            this.splitContainer_Score.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Score)).EndInit();
            splitContainer_Score.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Score)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_HalfScore)).EndInit();
            panel_Options.ResumeLayout(false);
            panel_Options.PerformLayout();
            panel_ProblemType.ResumeLayout(false);
            panel_ProblemType.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            // Drop-down widths are recomputed because the item text may have changed length in the
            // new culture.
            ResetComboBoxDropDownWidth();
            // Reassigning the same problem keeps the hosted editor, since the TypeTag is
            // unchanged, and reruns sizing and value syncing.
            if(_problem != null)
            {
                this.Problem = _problem;
            }
        }

        /// <summary>
        /// The constructor attaches this to the type combo. It marks every key as handled, so the
        /// keyboard cannot change the problem type and trigger retagging. Exceptions are ignored.
        /// </summary>
        private void DisableKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// In WinForms the wheel event arrives as HandledMouseEventArgs. Setting Handled stops
        /// scrolling over the score boxes or the type combo from changing their values.
        /// </summary>
        private void DisableMouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                HandledMouseEventArgs he = e as HandledMouseEventArgs;
                if (he != null)
                {
                    he.Handled = true;
                }
            }
            catch
            {
            }
        }

        public MultipleChoiceOptions()
        {
            InitializeComponent();
            // The option editors start from a 160-pixel base scaled by height with a 4:3 ratio; at
            // scale 1.25 they are 200 × 150.
            int paintWH = (int)(160 * Utils.GetHeightScale_Real());
            singleAnswerPanel = new MultiChoiceSPanel();
            singleAnswerPanel.Font = this.Font;
            singleAnswerPanel.Size = new Size(paintWH, paintWH * 3 / 4);
            // Both option editors report layout changes through DoAfterChildUpgraded, so the
            // delete hint and the scroll position follow them.
            singleAnswerPanel.AfterOptionsAndButtonMoved += new AfterChildUpgraded(DoAfterChildUpgraded);
            multiAnswerPanel = new MultiChoiceMPanel();
            multiAnswerPanel.Font = this.Font;
            multiAnswerPanel.Size = new Size(paintWH, paintWH * 3 / 4);
            multiAnswerPanel.AfterOptionsAndButtonMoved += new AfterChildUpgraded(DoAfterChildUpgraded);
            pollingOptionsControl = new PollingOptions();
            pollingOptionsControl.Location = new Point(0, 0);
            subjectiveQuestionControl = new SubjectiveQuestionControl();
            subjectiveQuestionControl.Location = new Point(0, 0);
            // The designer does not hook the wheel and key blocks, so they are added here.
            numericUpDown_Score.MouseWheel += new System.Windows.Forms.MouseEventHandler(DisableMouseWheel);
            numericUpDown_HalfScore.MouseWheel += new System.Windows.Forms.MouseEventHandler(DisableMouseWheel);
            comboBox_SwitchProblemType.MouseWheel += new MouseEventHandler(DisableMouseWheel);
            comboBox_SwitchProblemType.KeyDown += new KeyEventHandler(DisableKeyDown);
            // The handler is detached so that selecting strict mode at startup does not run
            // SetScoreMode, which writes user settings or shows the first-time dialog.
            // SetHalfScoreUI then hides the half-score controls. Its strict branch never reads
            // Problem, which matters because no problem is set yet.
            comboBox_ScoreMode.SelectedIndexChanged -= comboBox_ScoreMode_SelectedIndexChanged;
            comboBox_ScoreMode.SelectedIndex = 0;
            SetHalfScoreUI();
            comboBox_ScoreMode.SelectedIndexChanged += comboBox_ScoreMode_SelectedIndexChanged;
            // The type combo has no designer items, so the three types are added here in
            // MCTYPEINDEX order.
            comboBox_SwitchProblemType.Items.Add(Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICESA_TEXT);
            comboBox_SwitchProblemType.Items.Add(Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICEMA_TEXT);
            comboBox_SwitchProblemType.Items.Add(Properties.Resources.String_RAINPROBLEM_TYPE_POLLING);
        }

        /// <summary>
        /// Passing null leaves the control empty until Problem is assigned.
        /// </summary>
        public MultipleChoiceOptions(RainProblem problem) : this()
        {
            if (problem != null)
            {
                this.Problem = problem;
            }
        }

        /// <summary>
        /// On Load, resources are applied for the current culture and the layout is recomputed.
        /// </summary>
        private void MultipleChoiceOptions_Load(object sender, EventArgs e)
        {
            ApplyResources();
        }

        /// <summary>
        /// The drop-down widths are sized to fit the items through Utils. If the list is empty or
        /// measuring fails, each drop-down width falls back to the width of its combo box.
        /// </summary>
        private void ResetComboBoxDropDownWidth()
        {
            if (comboBox_SwitchProblemType.Items.Count > 0)
            {
                try
                {
                    Utils.ResetComboBoxDropDownWidth(comboBox_SwitchProblemType, this.CreateGraphics());
                }
                catch
                {
                    comboBox_SwitchProblemType.DropDownWidth = comboBox_SwitchProblemType.Width;
                }
            }
            else
            {
                comboBox_SwitchProblemType.DropDownWidth = comboBox_SwitchProblemType.Width;
            }

            if (comboBox_ScoreMode.Items.Count > 0)
            {
                try
                {
                    Utils.ResetComboBoxDropDownWidth(comboBox_ScoreMode, this.CreateGraphics());
                }
                catch
                {
                    comboBox_ScoreMode.DropDownWidth = comboBox_ScoreMode.Width;
                }
            }
            else
            {
                comboBox_ScoreMode.DropDownWidth = comboBox_ScoreMode.Width;
            }
        }

        /// <summary>
        /// The outer splitContainer holds the type combo in Panel1 and the settings in Panel2. When
        /// Panel1 is shown, height is the settings height plus the splitter distance; for example,
        /// 400 + 45 gives 445. When Panel1 is collapsed, height equals the settings height.
        /// </summary>
        private void ResizeContainer(bool typeConvertible)
        {
            if(typeConvertible)
            {
                if(splitContainer.Panel1Collapsed)
                {
                    splitContainer.Panel1Collapsed = false;
                }
                // The splitter moves only when it would cut into the combo, and then it is placed
                // 15 pixels below the combo's bottom.
                if (splitContainer.SplitterDistance < comboBox_SwitchProblemType.Bottom)
                {
                    splitContainer.SplitterDistance = comboBox_SwitchProblemType.Bottom + 15;
                }
                if(splitContainer.Height != panel_ProblemSettings.Height + splitContainer.SplitterDistance)
                {
                    splitContainer.Height = panel_ProblemSettings.Height + splitContainer.SplitterDistance;
                }
            }
            else
            {
                if(!splitContainer.Panel1Collapsed)
                {
                    splitContainer.Panel1Collapsed = true;
                }
                if(splitContainer.Height != panel_ProblemSettings.Height)
                {
                    splitContainer.Height = panel_ProblemSettings.Height;
                }
            }
            // Width always follows the settings panel, whichever branch ran.
            if(splitContainer.Width != panel_ProblemSettings.Width)
            {
                splitContainer.Width = panel_ProblemSettings.Width;
            }
        }

        /// <summary>
        /// Stacks the score row, the options panel and the remark panel from top to bottom inside
        /// panel_ProblemSettings. It sizes the options panel around the given editor and sets the
        /// settings panel to the widest part and to the remark panel's bottom.
        /// </summary>
        private void ResizeChildren(double scale, bool halfScoreAllowed, Panel groupControl)
        {
            ResizeScoreContainer(scale, halfScoreAllowed);
            int childWidth = splitContainer_Score.Width;
            if (panel_Options.Top != splitContainer_Score.Bottom)
            {
                panel_Options.Top = splitContainer_Score.Bottom;
            }
            if (groupControl != null)
            {
                // At scale 1.0 the base is 200 × 125 with a 40-pixel right margin. For an editor
                // 180 wide, 180 + 40 = 220 exceeds 200, so the width becomes 220 and the height
                // becomes 125 × 220 / 200 = 137 with integer division, keeping the 200:125 ratio.
                int groupPanelHeight = (int)(OPTIONSPANEL_HEIGHT * scale);
                int groupPanelWidth = (int)(OPTIONSPANEL_WIDTH * scale);
                int groupPanelRight = (int)(RADIO_GAP * scale);
                if (groupPanelWidth < groupControl.Width + groupPanelRight)
                {
                    groupPanelWidth = groupControl.Width + groupPanelRight;
                    groupPanelHeight = OPTIONSPANEL_HEIGHT * groupPanelWidth / OPTIONSPANEL_WIDTH;
                }
                if (groupPanel.Width != groupPanelWidth)
                {
                    groupPanel.Width = groupPanelWidth;
                }
                if (groupPanel.Height != groupPanelHeight)
                {
                    groupPanel.Height = groupPanelHeight;
                }
                // This places label_DeleteOpt under the visible part of the editor; showBottom is
                // false, so the scroll position is left alone.
                DoAfterChildUpgraded(scale, groupControl.Height, false);
                // The options panel ends a gap of ceil(10 × scale) below groupPanel, plus the
                // label height; at scale 1.25 the gap is 13.
                int childHeight = groupPanel.Bottom + (int)Math.Ceiling(10 * scale) + label_DeleteOpt.Height;
                if (panel_Options.Height != childHeight)
                {
                    panel_Options.Height = childHeight;
                }
                // The width covers whichever of groupPanel and the delete hint reaches further
                // right.
                int optionsWidth = groupPanel.Right > label_DeleteOpt.Right ? groupPanel.Right : label_DeleteOpt.Right;
                if (panel_Options.Width != optionsWidth)
                {
                    panel_Options.Width = optionsWidth;
                }
            }
            if (panel_Options.Width > childWidth)
            {
                childWidth = panel_Options.Width;
            }
            // 非主观题的备注区无最大高度限制
            ResizeRemarkPanel(scale, panel_Options.Bottom);
            // The remark area has just been placed directly under the options panel, with no
            // height limit, so it keeps the full scaled base height.
            if (AddRemarkPanel.Width > childWidth)
            {
                childWidth = AddRemarkPanel.Width;
            }
            if (panel_ProblemSettings.Width != childWidth)
            {
                panel_ProblemSettings.Width = childWidth;
            }
            // The settings panel ends exactly at the bottom of the remark area.
            if (panel_ProblemSettings.Height != AddRemarkPanel.Bottom)
            {
                panel_ProblemSettings.Height = AddRemarkPanel.Bottom;
            }
        }

        /// <summary>
        /// Panel1 holds the score box, and Panel2 holds the score mode and half score. The splitter
        /// is kept at least 5 pixels below the score box. Width and expanded height only ever grow.
        /// For example, with splitter 30, tip bottom 60 and scale 1, an expanded height below 90
        /// becomes 100. When collapsed, the height equals the splitter distance.
        /// </summary>
        private void ResizeScoreContainer(double scale, bool halfScoreAllowed)
        {
            if (splitContainer_Score.SplitterDistance < numericUpDown_Score.Bottom + 5)
            {
                splitContainer_Score.SplitterDistance = numericUpDown_Score.Bottom + 5;
            }
            int childWidth = numericUpDown_Score.Right > label_HalfScore_Unit.Right ? numericUpDown_Score.Right : label_HalfScore_Unit.Right;
            if (splitContainer_Score.Width < childWidth + 5)
            {
                splitContainer_Score.Width = childWidth + 5;
            }
            if (halfScoreAllowed)
            {
                if (splitContainer_Score.Panel2Collapsed)
                {
                    splitContainer_Score.Panel2Collapsed = false;
                }
                if (splitContainer_Score.Height < splitContainer_Score.SplitterDistance + label_ScoreModeTip.Bottom)
                {
                    splitContainer_Score.Height = splitContainer_Score.SplitterDistance + label_ScoreModeTip.Bottom + (int)Math.Ceiling(10 * scale);
                }
            }
            else
            {
                if (!splitContainer_Score.Panel2Collapsed)
                {
                    splitContainer_Score.Panel2Collapsed = true;
                }
                if (splitContainer_Score.Height != splitContainer_Score.SplitterDistance)
                {
                    splitContainer_Score.Height = splitContainer_Score.SplitterDistance;
                }
            }
        }

        /// <summary>
        /// With maxHeight -1 (the default) or 0 there is no cap. For example, at scale 1.5 the
        /// height is 384, and a maxHeight of 300 reduces it to 300. The width is set to the
        /// rightmost edge of the tip label or the remark box.
        /// </summary>
        private void ResizeRemarkPanel(double scale, int top, int maxHeight = -1)
        {
            if (AddRemarkPanel.Top != top)
            {
                AddRemarkPanel.Top = top;
            }
            int height = (int)(REMARKPANEL_HEIGHT * scale);
            if (maxHeight > 0)
            {
                if (height > maxHeight)
                {
                    height = maxHeight;
                }
            }
            if (AddRemarkPanel.Height != height)
            {
                AddRemarkPanel.Height = height;
            }
            int width = RemarkTip_label.Right > Remark_panel.Right ? RemarkTip_label.Right : Remark_panel.Right;
            if (AddRemarkPanel.Width != width)
            {
                AddRemarkPanel.Width = width;
            }
        }

        /// <summary>
        /// This is the signature the option editors use for AfterOptionsAndButtonMoved: the scale,
        /// the editor's current height, and whether to scroll to its bottom.
        /// </summary>
        public delegate void AfterChildUpgraded(double scale, int childHeight, bool showBottom);

        /// <summary>
        /// If the editor is at least as tall as groupPanel, it overflows and scrolls, so the hint
        /// goes below groupPanel. Otherwise the hint goes just under the editor. Both add ceil(3 ×
        /// scale); for example, groupPanel top 10 and height 125 with an editor 90 high at scale 1
        /// gives 10 + 90 + 3 = 103.
        /// </summary>
        private void DoAfterChildUpgraded(double scale, int childHeight, bool showBottom)
        {
            int newTop = (groupPanel.Height <= childHeight ? groupPanel.Bottom : childHeight + groupPanel.Top) + (int)Math.Ceiling(3 * scale);
            if (label_DeleteOpt.Top != newTop)
            {
                label_DeleteOpt.Top = newTop;
            }
            // 如果指定显示底部选项的话，则设置组选项控件的滚动条，以保证它滚动到底部
            if (showBottom)
            {
                // diff is the hidden overflow; an editor 160 high in a 125-high groupPanel scrolls
                // by 35 so its last option shows.
                int diff = childHeight - groupPanel.Height;
                if (diff > 0)
                {
                    groupPanel.VerticalScroll.Value = diff;
                }
            }
        }

        /// <summary>
        /// When needClear is true, both host panels are emptied with layout suspended. The section
        /// visibility for the type is then set, and its editor is added only if absent, so repeated
        /// calls add no duplicates.
        /// </summary>
        private void UpdatePanelControls(bool needClear)
        {
            if(needClear)
            {
                groupPanel.SuspendLayout();
                mainPanel.SuspendLayout();
                this.SuspendLayout();
                groupPanel.Controls.Clear();
                mainPanel.Controls.Clear();
            }
            switch (_problem.TypeTag)
            {
                case "MultipleChoice":
                    SetScoreVisible(true);
                    if (!groupPanel.Controls.Contains(singleAnswerPanel))
                    {
                        groupPanel.Controls.Add(singleAnswerPanel);
                        // AutoScroll lets long option lists scroll inside the fixed groupPanel.
                        // The scroll offsets go to 0 before the editor is placed, so (0, 0) is the
                        // true top-left corner.
                        groupPanel.AutoScroll = true;                        
                        groupPanel.HorizontalScroll.Value = 0;
                        groupPanel.VerticalScroll.Value = 0;
                        singleAnswerPanel.Location = new Point(0, 0);
                    }
                    break;
                case "MultipleChoiceMA":
                    SetScoreVisible(true);
                    if (!groupPanel.Controls.Contains(multiAnswerPanel))
                    {
                        groupPanel.Controls.Add(multiAnswerPanel);
                        groupPanel.AutoScroll = true;
                        groupPanel.HorizontalScroll.Value = 0;
                        groupPanel.VerticalScroll.Value = 0;
                        multiAnswerPanel.Location = new Point(0, 0);
                    }
                    break;
                case "Polling":
                    SetScoreVisible(false);
                    if(!mainPanel.Controls.Contains(pollingOptionsControl))
                    {
                        mainPanel.Controls.Add(pollingOptionsControl);
                    }
                    break;
                case "ShortAnswer":
                    // SetScoreVisible(false) hides the score row and remark area, and both are
                    // shown again here: a short answer has a score and a remark but no options
                    // panel.
                    SetScoreVisible(false);
                    splitContainer_Score.Visible = true;
                    AddRemarkPanel.Visible = true;
                    if (!mainPanel.Controls.Contains(subjectiveQuestionControl))
                    {
                        mainPanel.Controls.Add(subjectiveQuestionControl);
                    }
                    break;
                default:
                    break;
            }
            // Layout is resumed only when it was suspended above.
            if (needClear)
            {
                groupPanel.ResumeLayout(false);
                groupPanel.PerformLayout();
                mainPanel.ResumeLayout(false);
                mainPanel.PerformLayout();
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Pushes the problem's values into the visible sections, detaching each handler while
        /// doing so, so the push does not write the values straight back.
        /// </summary>
        private void UpdatePanel()
        {
            if (splitContainer_Score.Visible)
            {
                numericUpDown_Score.ValueChanged -= new System.EventHandler(this.numericUpDown_Score_ValueChanged);
                try
                {
                    // A score outside the NumericUpDown range makes the assignment throw. The
                    // problem's score is then reset and the reset value is shown instead.
                    if (numericUpDown_Score.Value != (decimal)Problem.Score)
                    {
                        numericUpDown_Score.Value = (decimal)Problem.Score;
                    }
                }
                catch
                {
                    Problem.ResetScore();
                    numericUpDown_Score.Value = (decimal)Problem.Score;
                }
                numericUpDown_Score.ValueChanged += new System.EventHandler(this.numericUpDown_Score_ValueChanged);
                // The score-mode UI is refreshed only while the score row is shown.
                UpdateScoreModeUI();
            }
            if (AddRemarkPanel.Visible)
            {
                // Setting Checked raises Remark_CheckedChanged, which is left attached. It shows
                // or hides the text box and loads Problem.Remark into it.
                if (Remark_checkBox.Checked != Problem.HasRemark)
                {
                    Remark_checkBox.Checked = Problem.HasRemark;
                }
                // The text is synced only while the remark box is shown, that is, while the remark
                // is enabled.
                if (RemarkTextBox.Visible)
                {
                    if (RemarkTextBox.Text != Problem.Remark)
                    {
                        RemarkTextBox.TextChanged -= new System.EventHandler(this.RemarkTextChanged);
                        RemarkTextBox.Text = Problem.Remark;
                        RemarkTextBox.TextChanged += new System.EventHandler(this.RemarkTextChanged);
                    }
                }
            }
        }

        /// <summary>
        /// This acts only for a multi-answer problem with the score-mode section expanded. A
        /// HalfScore above 0 selects half-score mode; 0 or less selects strict mode, and a negative
        /// HalfScore is stored as 0. The combo is changed with its handler detached, so no settings
        /// are written and no dialog appears.
        /// </summary>
        private void UpdateScoreModeUI()
        {
            if (!splitContainer_Score.Panel2Collapsed && _problem is MultipleChoiceMA)
            {
                float halfValue = (_problem as MultipleChoiceMA).HalfScore;
                comboBox_ScoreMode.SelectedIndexChanged -= comboBox_ScoreMode_SelectedIndexChanged;
                try
                {
                    if (halfValue > 0)
                    {
                        comboBox_ScoreMode.SelectedIndex = 1;
                        numericUpDown_HalfScore.ValueChanged -= new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                        try
                        {
                            // The half score must stay below the full score; a score of 2 gives a
                            // maximum of 1.9. A current value above it is zeroed before the
                            // maximum is lowered.
                            float newMaxValue = Problem.Score - 0.1f;
                            if (numericUpDown_HalfScore.Value > (decimal)newMaxValue)
                            {
                                numericUpDown_HalfScore.Value = 0;
                            }
                            if (numericUpDown_HalfScore.Maximum != (decimal)newMaxValue)
                            {
                                numericUpDown_HalfScore.Maximum = (decimal)newMaxValue;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Setting a halfValue outside the range throws, and it is ignored
                            // here, leaving the box at its previous value.
                            if (numericUpDown_HalfScore.Value != (decimal)halfValue)
                            {
                                numericUpDown_HalfScore.Value = (decimal)halfValue;
                            }
                        }
                        catch
                        {
                        }
                        numericUpDown_HalfScore.ValueChanged += new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                    }
                    else
                    {
                        comboBox_ScoreMode.SelectedIndex = 0;
                        if (halfValue < 0)
                        {
                            (_problem as MultipleChoiceMA).HalfScore = 0;
                        }
                    }
                    // The half-score controls are shown or hidden to match the index chosen above.
                    SetHalfScoreUI();
                }
                catch
                { }
                // The handler is reattached even after a failure, because the catch above ignores
                // every exception.
                comboBox_ScoreMode.SelectedIndexChanged += comboBox_ScoreMode_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// 切换分值栏、选项栏、备注区与主编辑区的可见性
        /// </summary>
        /// <param name="state">为 true 时显示分值栏、选项栏和备注区并隐藏主编辑区，否则相反</param>
        private void SetScoreVisible(bool state)
        {
            splitContainer_Score.Visible = state;
            panel_Options.Visible = state;
            AddRemarkPanel.Visible = state;
            mainPanel.Visible = !state;
        }

        /// <summary>
        /// 保证试题分值正确赋予（包括重复赋值、数值有效性检查、数值有效化处理），并调整显示
        /// </summary>
        private void numericUpDown_Score_ValueChanged(object sender, EventArgs e)
        {
            float value = (float)numericUpDown_Score.Value;
            Problem.Score = value;
            // The value is read back, and if the score setter stored something different, the box
            // shows the stored score with its handler detached.
            if (Problem.Score != value)
            {
                numericUpDown_Score.ValueChanged -= new System.EventHandler(this.numericUpDown_Score_ValueChanged);
                try
                {
                    numericUpDown_Score.Value = new decimal(Problem.Score);
                }
                catch
                { }
                numericUpDown_Score.ValueChanged += new System.EventHandler(this.numericUpDown_Score_ValueChanged);
            }
            // Polling problems are skipped. For the others, the tip shape's own text is applied
            // again after the score changes.
            if(!(Problem is Polling))
            {
                (Problem as PPTProblem).SetTip((Problem as PPTProblem).TipShapeText);
            }
            // Only multi-answer problems expand this section. The half score is capped at score −
            // 0.1; for a score of 3, a half score of 3.5 is lowered to 2.9.
            if (!splitContainer_Score.Panel2Collapsed)
            {
                float newMaxValue = Problem.Score - 0.1f;
                if (Problem is MultipleChoiceMA && (Problem as MultipleChoiceMA).HalfScore > newMaxValue)
                {
                    (Problem as MultipleChoiceMA).HalfScore = newMaxValue;
                }
                numericUpDown_HalfScore.ValueChanged -= new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                try
                {
                    // The Problem setter expands Panel2 only for multi-answer problems, so this
                    // cast matches that case; any exception is ignored.
                    if ((decimal)(Problem as MultipleChoiceMA).HalfScore != numericUpDown_HalfScore.Value)
                    {
                        numericUpDown_HalfScore.Value = (decimal)(Problem as MultipleChoiceMA).HalfScore;
                    }
                    numericUpDown_HalfScore.Maximum = new decimal(newMaxValue);
                }
                catch
                { }
                numericUpDown_HalfScore.ValueChanged += new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
            }
        }

        /// <summary>
        /// The entered half score is clamped to score − 0.1, and the maximum drops to match. For
        /// example, with a score of 2 an entry of 2.5 becomes 1.9. The value is then stored, and if
        /// the setter kept something else, that stored value is shown.
        /// </summary>
        private void numericUpDown_HalfScore_ValueChanged(object sender, EventArgs e)
        {
            if(Problem is MultipleChoiceMA)
            {
                MultipleChoiceMA mcma = Problem as MultipleChoiceMA;
                float value = (float)numericUpDown_HalfScore.Value;
                if (value > Problem.Score - 0.1f)
                {
                    value = Problem.Score - 0.1f;
                    numericUpDown_HalfScore.ValueChanged -= new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                    numericUpDown_HalfScore.Value = new decimal(value);
                    numericUpDown_HalfScore.Maximum = new decimal(value);
                    numericUpDown_HalfScore.ValueChanged += new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                }
                mcma.HalfScore = value;
                if (mcma.HalfScore != value)
                {
                    numericUpDown_HalfScore.ValueChanged -= new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                    numericUpDown_HalfScore.Value = new decimal(mcma.HalfScore);
                    numericUpDown_HalfScore.ValueChanged += new System.EventHandler(this.numericUpDown_HalfScore_ValueChanged);
                }
            }
        }

        /// <summary>
        /// Acts only while the score-mode section is shown. The first time the user changes the
        /// mode, the flag is saved before the confirmation dialog opens, so the dialog appears only
        /// once even if it is cancelled. OK applies the mode; Cancel restores the combo from the
        /// problem's HalfScore.
        /// </summary>
        private void comboBox_ScoreMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!splitContainer_Score.Panel2Collapsed)
            {
                if (Properties.Settings.Default.FUNCCONFIRMED_GRADINGSTANDARD_MCMA)
                {
                    SetScoreMode();
                }
                else
                {
                    try
                    {
                        Properties.Settings.Default.FUNCCONFIRMED_GRADINGSTANDARD_MCMA = true;
                        Properties.Settings.Default.Save();
                    }
                    catch
                    { }
                    if (MessageRainForm.ShowDialog(Properties.Resources.String_RAINPROBLEM_WARNING_FIRSTTIMECHANGEGRADINGSTANDARD_MSG, Properties.Resources.String_RAINPROBLEM_WARNING_FIRSTTIMECHANGEGRADINGSTANDARD_TIPS, true)
                        == System.Windows.Forms.DialogResult.OK)
                    {
                        SetScoreMode();
                    }
                    else
                    {
                        UpdateScoreModeUI();
                    }
                }
            }
        }

        /// <summary>
        /// The chosen mode is written to the "PROBLEMSCOREMODE" user setting only when it differs
        /// from the stored one, and then the half-score controls are updated.
        /// </summary>
        private void SetScoreMode()
        {
            string ScoreMode = Utils.GetUserSettingsValue("PROBLEMSCOREMODE");
            if (comboBox_ScoreMode.SelectedIndex == SCOREMODEINDEX_STRICT && ScoreMode != "SCOREMODE_ALLANSWERREQUIRED")
            {
                Utils.UpdateUserSettings("PROBLEMSCOREMODE", "SCOREMODE_ALLANSWERREQUIRED");
            }
            else if (comboBox_ScoreMode.SelectedIndex == SCOREMODEINDEX_HALFALLOWED && ScoreMode != "SCOREMODE_HALFALLOWED")
            {
                Utils.UpdateUserSettings("PROBLEMSCOREMODE", "SCOREMODE_HALFALLOWED");
            }
            SetHalfScoreUI();
        }

        /// <summary>
        /// The half-score ValueChanged handler stays attached, so these value changes reach the
        /// problem. Strict mode sets 0, and half mode seeds an empty value with half the score; for
        /// example, a score of 3 gives 1.5. The three controls are toggled only when their
        /// visibility actually changes.
        /// </summary>
        private void SetHalfScoreUI()
        {
            switch(comboBox_ScoreMode.SelectedIndex)
            {
                case SCOREMODEINDEX_STRICT:
                    numericUpDown_HalfScore.Value = 0;
                    if (numericUpDown_HalfScore.Visible)
                    {
                        label_HalfScore.Visible = false;
                        numericUpDown_HalfScore.Visible = false;
                        label_HalfScore_Unit.Visible = false;
                    }
                    break;
                case SCOREMODEINDEX_HALFALLOWED:
                    if (!numericUpDown_HalfScore.Visible)
                    {
                        label_HalfScore.Visible = true;
                        numericUpDown_HalfScore.Visible = true;
                        label_HalfScore_Unit.Visible = true;
                    }
                    if (numericUpDown_HalfScore.Value == 0)
                    {
                        numericUpDown_HalfScore.Value = new decimal(Problem.Score / 2);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Problem.HasRemark mirrors the check box. The text box and its border panel show when the
        /// box is checked, and the hint label shows when it is not. The remark text is loaded with
        /// the handler detached, and a null or empty remark shows an empty box.
        /// </summary>
        private void Remark_CheckedChanged(object sender, EventArgs e)
        {
            Problem.HasRemark = Remark_checkBox.Checked;
            RemarkTextBox.Visible = Remark_checkBox.Checked;
            Remark_panel.Visible = Remark_checkBox.Checked;
            RemarkTip_label.Visible = !Remark_checkBox.Checked;
            if (RemarkTextBox.Visible)
            {
                RemarkTextBox.TextChanged -= new System.EventHandler(this.RemarkTextChanged);
                if (!string.IsNullOrEmpty(Problem.Remark))
                {
                    if (RemarkTextBox.Text != Problem.Remark)
                    {
                        RemarkTextBox.Text = Problem.Remark;
                    }
                }
                else
                {
                    if (RemarkTextBox.Text != "")
                    {
                        RemarkTextBox.Text = "";
                    }
                }
                RemarkTextBox.TextChanged += new System.EventHandler(this.RemarkTextChanged);
            }
        }

        private void RemarkTextChanged(object sender, EventArgs e)
        {
            // Only the stored remark is trimmed; the box keeps what was typed. A later UpdatePanel
            // may therefore find that the two differ and replace the box text with the trimmed
            // one.
            Problem.Remark = RemarkTextBox.Text.Trim();
        }

        /// <summary>
        /// Returns true without asking if the problem has not been sent; otherwise it returns true
        /// only when the user confirms with OK.
        /// </summary>
        private bool ConfirmToChangeType()
        {
            return (!_problem.IsSend || MessageRainForm.ShowDialog(Properties.Resources.String_RAINPROBLEM_WARNING_CHANGETYPEOFSENTPROBLEM_MSG, Properties.Resources.String_RAINPROBLEM_WARNING_CHANGETYPEOFSENTPROBLEM_TIPS, true) == System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Sets the combo to the given type with its handler detached, which rolls back a declined
        /// change. Unknown types such as "ShortAnswer" leave the selection unchanged.
        /// </summary>
        private void SwitchProblemTypeComboBox(string problemType)
        {
            comboBox_SwitchProblemType.SelectedIndexChanged -= comboBox_SwitchProblemType_SelectedIndexChanged;
            switch(problemType)
            {
                case "MultipleChoice":
                    if (comboBox_SwitchProblemType.SelectedIndex != MCTYPEINDEX_SA)
                    {
                        comboBox_SwitchProblemType.SelectedIndex = MCTYPEINDEX_SA;
                    }
                    break;
                case "MultipleChoiceMA":
                    if (comboBox_SwitchProblemType.SelectedIndex != MCTYPEINDEX_MA)
                    {
                        comboBox_SwitchProblemType.SelectedIndex = MCTYPEINDEX_MA;
                    }
                    break;
                case "Polling":
                    if (comboBox_SwitchProblemType.SelectedIndex != MCTYPEINDEX_POLL)
                    {
                        comboBox_SwitchProblemType.SelectedIndex = MCTYPEINDEX_POLL;
                    }
                    break;
                default:
                    break;
            }
            comboBox_SwitchProblemType.SelectedIndexChanged += comboBox_SwitchProblemType_SelectedIndexChanged;
        }

        /// <summary>
        /// Each case returns at once if the problem already has the chosen type, so the syncs from
        /// code in the Problem setter have no effect. Otherwise, after confirmation, both slide
        /// tags are set to the new type and every shape on the slide is retagged. An index of -1 or
        /// any other value returns.
        /// </summary>
        private void comboBox_SwitchProblemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = comboBox_SwitchProblemType.SelectedIndex;
            switch (selectedIndex)
            {
                case MCTYPEINDEX_SA:
                    if (_problem != null && _problem.TypeTag != "MultipleChoice")
                    {
                        if(!ConfirmToChangeType())
                        {
                            SwitchProblemTypeComboBox(_problem.TypeTag);
                            return;
                        }
                        PPTTagUtils.SetSlideTag(_problem.ProblemSlide as PowerPoint.Slide, PPTTagUtils.PROBLEM_TYPE_TAG, "MultipleChoice", _problem.IsRainCourseware);
                        PPTTagUtils.SetSlideTag(_problem.ProblemSlide as PowerPoint.Slide, PPTTagUtils.PROBLEM_TAG, "MultipleChoice", _problem.IsRainCourseware);
                        foreach (PowerPoint.Shape shp in (_problem.ProblemSlide as PowerPoint.Slide).Shapes)
                        {
                            ChangeTypeTag(shp, "MultipleChoice", Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICESA_TEXT);
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
                case MCTYPEINDEX_MA:
                    if (_problem != null && _problem.TypeTag != "MultipleChoiceMA")
                    {
                        if (!ConfirmToChangeType())
                        {
                            SwitchProblemTypeComboBox(_problem.TypeTag);
                            return;
                        }
                        PPTTagUtils.SetSlideTag(_problem.ProblemSlide as PowerPoint.Slide, PPTTagUtils.PROBLEM_TYPE_TAG, "MultipleChoiceMA", _problem.IsRainCourseware);
                        PPTTagUtils.SetSlideTag(_problem.ProblemSlide as PowerPoint.Slide, PPTTagUtils.PROBLEM_TAG, "MultipleChoiceMA", _problem.IsRainCourseware);
                        foreach (PowerPoint.Shape shp in (_problem.ProblemSlide as PowerPoint.Slide).Shapes)
                        {
                            ChangeTypeTag(shp, "MultipleChoiceMA", Properties.Resources.String_RAINPROBLEM_TYPE_MULTIPLECHOICEMA_TEXT);
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
                case MCTYPEINDEX_POLL:
                    if (_problem != null && _problem.TypeTag != "Polling")
                    {
                        if (!ConfirmToChangeType())
                        {
                            SwitchProblemTypeComboBox(_problem.TypeTag);
                            return;
                        }
                        PPTTagUtils.SetSlideTag(_problem.ProblemSlide as PowerPoint.Slide, PPTTagUtils.PROBLEM_TYPE_TAG, "Polling", _problem.IsRainCourseware);
                        PPTTagUtils.SetSlideTag(_problem.ProblemSlide as PowerPoint.Slide, PPTTagUtils.PROBLEM_TAG, "Polling", _problem.IsRainCourseware);
                        foreach (PowerPoint.Shape shp in (_problem.ProblemSlide as PowerPoint.Slide).Shapes)
                        {
                            ChangeTypeTag(shp, "Polling", Properties.Resources.String_RAINPROBLEM_TYPE_POLLING);
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }
            // 由于试题类型已被修改，从 Globals.ThisAddIn.ProblemTable 中移除该页
            if (Globals.ThisAddIn.ProblemTable.ContainsKey(_problem.ProblemSlide as PowerPoint.Slide))
            {
                // The table no longer holds the old-type object for this slide when
                // ProcessSlideProblem runs below.
                Globals.ThisAddIn.ProblemTable.Remove(_problem.ProblemSlide as PowerPoint.Slide);
            }
            // 对字母标签的处理
            if (_problem is PPTProblem)
            {
                if ((_problem as PPTProblem).TipShape != null)
                {
                    // SkipProcessingSelection is raised while the letter tip shape is deleted and
                    // is reset in finally even if Delete fails. The field is cleared so the
                    // deleted shape is not used again.
                    Globals.ThisAddIn.SkipProcessingSelection = true;
                    try
                    {
                        (_problem as PPTProblem).TipShape.Delete();
                        (_problem as PPTProblem).TipShape = null;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Globals.ThisAddIn.SkipProcessingSelection = false;
                    }
                }
            }
            // 对警告标签的处理
            if (_problem is MultipleChoice)
            {
                // The warning tip of a choice problem is removed in the same way and under the
                // same flag.
                if ((_problem as MultipleChoice).WarningTipShape != null)
                {
                    Globals.ThisAddIn.SkipProcessingSelection = true;
                    try
                    {
                        (_problem as MultipleChoice).WarningTipShape.Delete();
                        (_problem as MultipleChoice).WarningTipShape = null;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Globals.ThisAddIn.SkipProcessingSelection = false;
                    }
                }
            }
            // ChangingSelection stays raised while the slide is processed with the current
            // selection and is always reset. Failures are ignored, so the slide keeps its new tags
            // even if processing throws.
            Globals.ThisAddIn.ChangingSelection = true;
            try
            {
                Globals.ThisAddIn.ProcessSlideProblem(_problem.ProblemSlide as PowerPoint.Slide, Globals.ThisAddIn.Application.ActiveWindow.Selection, true);
            }
            catch
            { }
            finally
            {
                Globals.ThisAddIn.ChangingSelection = false;
            }
        }

        /// <summary>
        /// Group shapes are descended recursively. A leaf shape tagged "ProblemTypeMarker" and
        /// named "TypeText" with a text frame gets the new type label as its text. Any other tagged
        /// shape gets the new type tag, and untagged shapes are left alone. Errors on one shape are
        /// ignored, so the caller's loop goes on.
        /// </summary>
        private void ChangeTypeTag(PowerPoint.Shape shape, string problemType, string typeMarkerText)
        {
            try
            {
                if (shape.Type == Office.MsoShapeType.msoGroup)
                {
                    foreach (PowerPoint.Shape shp in shape.GroupItems)
                    {
                        ChangeTypeTag(shp, problemType, typeMarkerText);
                    }
                }
                else
                {
                    try
                    {
                        string tag = PPTTagUtils.GetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG);
                        if (!string.IsNullOrEmpty(tag))
                        {
                            if (tag == "ProblemTypeMarker")
                            {
                                if (shape.HasTextFrame == Office.MsoTriState.msoTrue)
                                {
                                    if (shape.Name == "TypeText")		// 已有题型标识框，则修改为新的题型
                                    {
                                        shape.TextFrame.TextRange.Text = typeMarkerText;
                                    }
                                }
                            }
                            else
                            {
                                PPTTagUtils.SetShapeTag(shape, PPTTagUtils.PROBLEM_TYPE_TAG, problemType, _problem.IsRainCourseware);
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Key handling for the multiline remark box is handed to WinFormUtils. The event args are
        /// passed by reference, so the helper may replace them.
        /// </summary>
        private void RemarkTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            WinFormUtils.MultilineTextBoxKeyPress(RemarkTextBox, ref e);
        }
    }
}
