/*
 * A WinForms panel that edits every blank of a fill-in-the-blank problem: each blank gets a
 * separator, a numbered title, a score spinner, fuzzy-match and case-sensitive check boxes, and
 * one text box per accepted answer with add or remove buttons. Setting Problem caches the blank
 * count and shows the empty-state tip; ResizeChildren throws away and rebuilds all rows from
 * Problem.Blanks, and the control's height follows the blanks panel's bottom. Every control
 * carries its blank's 1-based number in Tag, and answer controls carry "blank#answer", which the
 * handlers turn back into list indexes. Every edit is written to the FillBlank object and then
 * serialized back to the slide tag "ProblemBlank", or "ProblemBlankOrder" for the order option.
 */
using System;
using System.Windows.Forms;
using Office = Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Rain;
using RainForms;

namespace Rain.Problem
{
    public partial class FillBlankControl : UserControl
    {
        private FillBlank _problem;
        /// <summary>
        /// The setter needs a non-null value; it caches the blank count in num and refreshes the
        /// tip and height, but builds no rows, which only ResizeChildren does.
        /// </summary>
        public FillBlank Problem
        {
            get
            {
                return _problem;
            }
            set
            {
                _problem = value;
                // num is read only here, so blanks added after this setter do not change the count
                // in the title until Problem is set again.
                num = _problem.Blanks.Count;
                UpdateUI();
            }
        }
        private int num;
        private int numAns;

        /// <summary>
        /// Screen scale applied once in the constructor to the pixel sizes below, so layout matches
        /// the display's real height scaling.
        /// </summary>
        private double _screenScale = 1.0;
        private int lineHeight = 33;
        private int left = 12;
        /// <summary>
        /// Running y position for the next blank's rows inside BlanksPanel; reset by ResizeChildren
        /// and advanced by AddScoreAndAnswer.
        /// </summary>
        private int top = 0;
        private MultipleChoiceOptions parentWin;


        /// <summary>
        /// Scales the layout constants, shows a title with zero score, and builds the help popup
        /// used by the fuzzy-match icon. With a scale of 1.5, lineHeight becomes 49 (49.5
        /// truncated) and left becomes 18.
        /// </summary>
        public FillBlankControl()
        {
            InitializeComponent();

            _screenScale = Utils.GetHeightScale_Real();

            lineHeight = (int)(lineHeight * _screenScale);
            left = (int)(left * _screenScale);

            this.TitleLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE1 + num + RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE2 + "0" + RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE3;

            tipLabel = new Label();
            tipLabel.AutoSize = false;
            tipLabel.Width = (int)(148 * _screenScale);
            tipLabel.Height = (int)(34 * _screenScale);
            tipLabel.Left = (int)(7 * _screenScale);
            tipLabel.Top = (int)(7 * _screenScale);
            tipLabel.ForeColor = System.Drawing.Color.FromArgb(0x66, 0x66, 0x66);
            tipLabel.Font = new System.Drawing.Font(RainData.Properties.Resources.String_RAINPROBLEM_BLANK_TITLE_FONT, 9, System.Drawing.FontStyle.Regular);
            tipPanel = new Panel();
            tipPanel.Width = (int)(170 * _screenScale);
            tipPanel.Height = (int)(42 * _screenScale);
            tipPanel.BackColor = System.Drawing.Color.White;
            tipPanel.BorderStyle = BorderStyle.None;
            tipPanel.Paint += TipPanel_Paint;
            tipPanel.Controls.Add(tipLabel);
            // AutoClose is off, so the popup stays up until MouseLeave on the icon closes it;
            // FocusOnOpen off keeps keyboard focus in the answer boxes while it shows.
            toolTip = new Popup(tipPanel);
            toolTip.AutoClose = false;
            toolTip.FocusOnOpen = false;
            toolTip.DropShadowEnabled = false;
            toolTip.ShowingAnimation = toolTip.HidingAnimation = PopupAnimations.None;
        }
        private Popup toolTip;
        private Label tipLabel;
        private Panel tipPanel;

        /// <summary>
        /// Draws a one-pixel gray border; width and height are reduced by one because DrawRectangle
        /// covers one pixel more than the given size.
        /// </summary>
        private void TipPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.FromArgb(0xff, 0x97, 0x97, 0x97), 1.0f), 0, 0,
                (sender as System.Windows.Forms.Control).Width - 1,
                (sender as System.Windows.Forms.Control).Height - 1);
        }

        /// <summary>
        /// Loaded is set only after localized resources have been applied, so code checking it sees
        /// the final texts.
        /// </summary>
        private void FillBlankControl_Load(object sender, EventArgs e)
        {
            ApplyResources();
            
            Loaded = true;
        }

        internal bool Loaded;

        /// <summary>
        /// Reapplies localized texts for the current resource culture to the order check box, the
        /// tip label and the control itself; the title is built in code, so it is not reloaded
        /// here.
        /// </summary>
        internal void ApplyResources()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillBlankControl));
            System.Globalization.CultureInfo resourceCulture = ResourcesManager.CurrentResourcesCulture;
            this.SuspendLayout();
            resources.ApplyResources(ROrderCB, "ROrderCB", resourceCulture);
            resources.ApplyResources(TipLabel, "TipLabel", resourceCulture);
            resources.ApplyResources(this, "$this", resourceCulture);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void SetParent(MultipleChoiceOptions win)
        {
            parentWin = win;
        }

        /// <summary>
        /// Rebuilds the blank rows from scratch: the panel is cleared, top goes back to 0, and each
        /// blank's rows are stacked below the last. The control height is then set to the panel's
        /// bottom edge, which is also returned as insertTop; with no blanks the panel height is 0
        /// and the control ends where the panel starts.
        /// </summary>
        internal void ResizeChildren(double scale, out int insertTop, out int insertHeight)
        {
            insertHeight = -1;
            if (Problem != null)
            {
                // 初始化
                BlanksPanel.Controls.Clear();
                top = 0;

                // Setting Checked raises Order_CheckedChanged when the value actually changes,
                // which rewrites the order slide tag.
                this.ROrderCB.Checked = Problem.OrderInsensitive;

                if (Problem.Blanks.Count == 0)
                {
                    this.BlanksPanel.Height = 0;
                }
                for (int i = 0; i < Problem.Blanks.Count; i++)
                {
                    AddScoreAndAnswer(Problem.Blanks[i]);
                }
                // 标题
                TitleLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE1 + num + RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE2 + Problem.Score + RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE3;
            }

            int tmp = BlanksPanel.Top + BlanksPanel.Height;
            if (this.Height != tmp)
            {
                this.Height = tmp;
            }
            insertTop = this.Height;
        }

        /// <summary>
        /// The empty-state tip is shown only when the cached count num is zero; the height is
        /// synced to the panel's bottom as in ResizeChildren.
        /// </summary>
        private void UpdateUI()
        {
            if (num == 0)
            {
                TipLabel.Visible = true;
            }
            else
            {
                TipLabel.Visible = false;
            }

            int tmpH = BlanksPanel.Top + BlanksPanel.Height;
            if (this.Height != tmpH)
            {
                this.Height = tmpH;
            }
        }

        /// <summary>
        /// Adds one blank's controls at top, counting rows in numAnswer1: row 0 holds the separator
        /// and title, row 1 the score, row 2 both match options, then one row per answer. Starting
        /// at top 0 with lineHeight 33 and two answers, the rows sit at 33, 66, 99 and 132, the
        /// panel grows to 165 and the next blank starts at 165.
        /// </summary>
        private void AddScoreAndAnswer(BlankInfo item)
        {
            int numAnswer1 = 0;
            //分割线
            Label line = new Label();
            line.AutoSize = false;
            line.BorderStyle = BorderStyle.Fixed3D;
            line.Height = 2;
            line.Width = BlanksPanel.Width;
            line.Left = left;
            line.Top = top;
            this.BlanksPanel.Controls.Add(line);

            //“填空n”
            Label nLabel = new Label();
            nLabel.AutoSize = true;
            nLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANK_LEFT
                + RainData.Properties.Resources.String_RAINPROBLEM_BLANK + item.Num
                + RainData.Properties.Resources.String_RAINPROBLEM_BLANK_RIGHT;
            nLabel.Font = new System.Drawing.Font(RainData.Properties.Resources.String_RAINPROBLEM_BLANK_TITLE_FONT, 11, System.Drawing.FontStyle.Regular);
            nLabel.ForeColor = System.Drawing.Color.FromArgb(0x63, 0x9e, 0xf4);
            nLabel.Left = left;
            nLabel.Top = top + 8;
            this.BlanksPanel.Controls.Add(nLabel);
            numAnswer1++;
            //“分值”标签
            Label scoreLabel = new Label();
            scoreLabel.AutoSize = true;
            scoreLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANKSCORE;
            scoreLabel.Left = left;
            scoreLabel.Top = top + lineHeight * numAnswer1 + 3;
            this.BlanksPanel.Controls.Add(scoreLabel);
            //分数选择
            NumericUpDown ud = new NumericUpDown();
            ud.MouseWheel += DisableMouseWheel;
            ud.DecimalPlaces = 1;
            // Increment and Minimum are both 0.5: value 5 with scale 1 in the decimal bit layout.
            ud.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            ud.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // Value must lie between 0.5 and the spinner's default maximum of 100, or the
            // assignment throws; it is set before ValueChanged is hooked, so filling it in does
            // not write the slide tag.
            ud.Value = (decimal)item.Score;
            ud.Width = (int)(80 * _screenScale);
            ud.Left = left + scoreLabel.Width + 3;
            ud.Top = top + lineHeight * numAnswer1;
            ud.Tag = item.Num;
            ud.ValueChanged += ItemScore_ValueChanged;
            this.BlanksPanel.Controls.Add(ud);
            numAnswer1++;
            //按空格分隔
            CheckBox cbFuzzy = new CheckBox();
            cbFuzzy.AutoSize = true;
            cbFuzzy.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANK_FUZZY;
            cbFuzzy.Left = left + 2;
            cbFuzzy.Top = top + lineHeight * numAnswer1;
            cbFuzzy.Tag = item.Num;
            cbFuzzy.Checked = item.FuzzyMatch;
            cbFuzzy.CheckedChanged += FuzzyMatch_CheckedChanged;
            this.BlanksPanel.Controls.Add(cbFuzzy);
            //tip图标
            var lblblankFuzzy = new Panel();
            lblblankFuzzy.Top = top + lineHeight * numAnswer1;
            lblblankFuzzy.Left = left + cbFuzzy.Width + 2;
            lblblankFuzzy.Height = (int)(12 * _screenScale);
            lblblankFuzzy.Width = lblblankFuzzy.Height;
            lblblankFuzzy.BackColor = BlanksPanel.BackColor;
            lblblankFuzzy.BackgroundImage = RainData.Properties.Resources.helpicon;
            lblblankFuzzy.BackgroundImageLayout = ImageLayout.Zoom;
            lblblankFuzzy.MouseEnter += CbFuzzy_MouseEnter;
            lblblankFuzzy.MouseLeave += CbFuzzy_MouseLeave;
            lblblankFuzzy.Tag = cbFuzzy;
            this.BlanksPanel.Controls.Add(lblblankFuzzy);
            //大小写敏感
            CheckBox cbSensitive = new CheckBox();
            cbSensitive.AutoSize = true;
            cbSensitive.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANK_CASESENSITIVE;
            // Placed after the fuzzy check box and the icon with a fixed gap, so its position
            // depends on the localized fuzzy text width.
            cbSensitive.Left = left + cbFuzzy.Width + lblblankFuzzy.Width + 25;
            cbSensitive.Top = top + lineHeight * numAnswer1;
            cbSensitive.Tag = item.Num;
            cbSensitive.Checked = item.CaseSensitive;
            cbSensitive.CheckedChanged += CaseSensitive_CheckedChanged;
            this.BlanksPanel.Controls.Add(cbSensitive);
            numAnswer1++;
            //答案选项
            int numAnswer = 1;
            // A blank with no answers gets one empty answer, so every blank shows at least one
            // answer box; this changes the model itself.
            if (item.Answers.Count == 0)
            {
                item.Answers.Add("");
            }
            while (numAnswer <= item.Answers.Count)
            {
                Label nAnsLabel = new Label();
                nAnsLabel.AutoSize = true;
                nAnsLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANK_ANSWER + numAnswer;
                nAnsLabel.Left = left;
                nAnsLabel.Top = top + 3 + lineHeight * numAnswer1;
                this.BlanksPanel.Controls.Add(nAnsLabel);
                TextBox txtAnswer = new TextBox();
                txtAnswer.Text = item.Answers[numAnswer - 1];
                txtAnswer.Width = (int)(85 * _screenScale);
                txtAnswer.Left = left + nAnsLabel.Width + 3;
                txtAnswer.Top = top + lineHeight * numAnswer1;
                // "blank#answer", both 1-based, for example "2#3" for the third answer of blank 2.
                txtAnswer.Tag = item.Num + "#" + numAnswer;
                this.BlanksPanel.Controls.Add(txtAnswer);
                txtAnswer.LostFocus += TxtA_LostFocus;
                //+ - 按钮
                System.Windows.Forms.Button addButton = new System.Windows.Forms.Button();
                addButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
                addButton.FlatAppearance.BorderSize = 0;
                addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                addButton.Size = new System.Drawing.Size((int)(12 * _screenScale), (int)(12 * _screenScale));
                addButton.TabStop = true;
                addButton.Left = txtAnswer.Left + txtAnswer.Width + 3;
                addButton.Top = top + lineHeight * numAnswer1 + 2;
                addButton.Tag = item.Num + "#" + numAnswer;
                // Only the last answer row gets the add button; earlier rows get remove buttons,
                // so a blank's last remaining answer cannot be removed from this panel.
                if (numAnswer == item.Answers.Count)
                {
                    addButton.BackgroundImage = RainData.Properties.Resources.new_course;
                    addButton.Click += AddAnswerBtn_Click;
                }
                else
                {
                    addButton.BackgroundImage = RainData.Properties.Resources.minus;
                    addButton.Click += RemoveAnswerBtn_Click;
                }
                this.BlanksPanel.Controls.Add(addButton);
                numAnswer1++;
                numAnswer++;
            }
            // Panel height always ends at this blank's last row, and top moves there for the next
            // blank.
            BlanksPanel.Height = top + lineHeight * numAnswer1;
            top = BlanksPanel.Height;
        }

        private void CbFuzzy_MouseLeave(object sender, EventArgs e)
        {
            toolTip.Close();
        }

        /// <summary>
        /// Sets the popup text, then shows it under the icon's Tag control when that is a Control,
        /// else under the icon itself.
        /// </summary>
        private void CbFuzzy_MouseEnter(object sender, EventArgs e)
        {
            tipLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANK_FUZZY_TIP;
            System.Windows.Forms.Control lbl = sender as System.Windows.Forms.Control;
            if (lbl != null && lbl.Tag is Control)
            {
                lbl = lbl.Tag as System.Windows.Forms.Control;
            }
            if (lbl != null)
            {
                toolTip.Show(lbl);
            }
        }

        //分数滚动
        private void ItemScore_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown ud = sender as NumericUpDown;
            // Tag holds the 1-based blank number, so 1 is subtracted; numbers outside the current
            // list are ignored.
            int index = Convert.ToInt32(ud.Tag) - 1;
            if (index >= 0 && index < Problem.Blanks.Count)
            {
                Problem.Blanks[index].Score = (float)ud.Value;
                Problem.Score = 0;
                // The total is summed again over all blanks rather than adjusted by the change:
                // scores 1 and 2.5, with the first changed to 1.5, give 4.
                for (int i = 0; i < Problem.Blanks.Count; i++)
                {
                    Problem.Score += Problem.Blanks[i].Score;
                }
                TitleLabel.Text = RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE1 + num + RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE2 + Problem.Score + RainData.Properties.Resources.String_RAINPROBLEM_BLANKTITLE3;
                Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
            }
        }
        //大小写敏感
        private void CaseSensitive_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ud = sender as CheckBox;
            // This local num hides the field of the same name; it is the 0-based blank index.
            int num = Convert.ToInt32(ud.Tag) - 1;
            if (num >= 0 && num < Problem.Blanks.Count)
            {
                Problem.Blanks[num].CaseSensitive = ud.Checked;
                Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
            }
        }
        //空格分隔
        private void FuzzyMatch_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ud = sender as CheckBox;
            int num = Convert.ToInt32(ud.Tag) - 1;
            if (num >= 0 && num < Problem.Blanks.Count)
            {
                Problem.Blanks[num].FuzzyMatch = ud.Checked;
                Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
            }
        }

        //禁止滚动滚轮改变分数
        private void DisableMouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Marking the wheel event handled stops the spinner from changing the score when
                // the user scrolls over it.
                HandledMouseEventArgs handledEventArgs = e as HandledMouseEventArgs;
                if (handledEventArgs != null)
                {
                    handledEventArgs.Handled = true;
                }
            }
            catch
            {
            }
        }

        //输入答案后失去焦点时响应
        private void TxtA_LostFocus(object sender, EventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Empty or whitespace-only input is ignored and nothing is saved, so clearing a box
            // leaves the stored answer unchanged.
            if (string.IsNullOrEmpty(txtBox.Text.Trim()))
            {
                return;
            }
            string[] numPair = (txtBox.Tag as string).Split('#');
            int num1 = Convert.ToInt32(numPair[0]) - 1;
            int num2 = Convert.ToInt32(numPair[1]) - 1;
            if (num1 >= 0 && num1 < Problem.Blanks.Count)
            {
                // A valid answer index replaces that answer with the trimmed text; any other index
                // inserts the text at that position instead.
                if (num2 >= 0 && num2 < Problem.Blanks[num1].Answers.Count)
                {
                    Problem.Blanks[num1].Answers[num2] = txtBox.Text.Trim();
                }
                else
                {
                    Problem.Blanks[num1].Answers.Insert(num2, txtBox.Text.Trim());
                }
                Problem.ResetAnswerWarning();
            }
            // The tag is rewritten even when the blank index was out of range, from whatever
            // Problem.Blanks holds.
            Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
        }
        //通过点击删除按钮删去当前答案选项
        private void RemoveAnswerBtn_Click(object sender, EventArgs e)
        {
            // Removes the answer named by the button's "blank#answer" tag, then asks the parent
            // window to redo the layout so rows and tags renumber.
            string[] numPair = ((sender as System.Windows.Forms.Button).Tag as string).Split('#');
            int num1 = Convert.ToInt32(numPair[0]) - 1;
            int num2 = Convert.ToInt32(numPair[1]) - 1;
            if (num1 >= 0 && num1 < Problem.Blanks.Count && num2 >= 0 && num2 < Problem.Blanks[num1].Answers.Count)
            {
                Problem.Blanks[num1].Answers.RemoveAt(num2);
                numAns--;
            }
            // parentWin must have been given through SetParent before any add or remove button is
            // clicked.
            parentWin.ResizePanel();
            Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
        }
        //通过点击增加按钮增加答案选项
        private void AddAnswerBtn_Click(object sender, EventArgs e)
        {
            // Appends an empty answer only when the clicked button's tag points at an existing
            // answer, then re-lays out so the new row, and the add button on it, appear.
            string[] numPair = ((sender as Button).Tag as string).Split('#');
            int num1 = Convert.ToInt32(numPair[0]) - 1;
            int num2 = Convert.ToInt32(numPair[1]) - 1;
            if (num1 >= 0 && num1 < Problem.Blanks.Count
                && num2 >= 0 && num2 < Problem.Blanks[num1].Answers.Count)
            {
                Problem.Blanks[num1].Answers.Add("");
                numAns++;
            }
            parentWin.ResizePanel();
            Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlank", JsonConvert.SerializeObject(Problem.Blanks));
        }

        /// <summary>
        /// The order option is stored in its own slide tag as a JSON boolean, "true" or "false".
        /// </summary>
        private void Order_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            Problem.OrderInsensitive = cb.Checked;
            Rain.PPTTagUtils.SetSlideTag(Problem.ProblemSlide as Office.Slide, "ProblemBlankOrder", JsonConvert.SerializeObject(Problem.OrderInsensitive));
        }

        /// <summary>
        /// These fields are filled in by InitializeComponent in the designer part of this partial
        /// class.
        /// </summary>
        private Label TitleLabel;
        private Label TipLabel;
        private System.Windows.Forms.Panel BlanksPanel;
        private CheckBox ROrderCB;
    }
}
