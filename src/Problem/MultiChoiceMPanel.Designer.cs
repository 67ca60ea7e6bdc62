using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Rain.Problem
{
    public class MultiChoiceMPanel: Panel
    {
        private const int LINE_COUNT = 4;

        // 为了在选项过多时也能维持界面，必须用流式布局
        private List<CheckBox> checkList;
        private List<EventHandler> eventList;

        private MultipleChoiceMA _problem;

        private Button _addOptionBtn;
        
        internal event MultipleChoiceOptions.AfterChildUpgraded AfterOptionsAndButtonMoved;

        //当前屏幕的一个比例
        private double _screenScale = 1.0;
        public MultiChoiceMPanel()
        {
            _screenScale = Utils.GetHeightScale_Real();

            checkList = new List<CheckBox>();
            eventList = new List<EventHandler>();
            this.AutoScroll = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _addOptionBtn = new Button();
            this.Controls.Add(_addOptionBtn);
            _addOptionBtn.BackgroundImage = global::Rain.Properties.Resources.add_option_rect;
            _addOptionBtn.BackgroundImageLayout = ImageLayout.Zoom;
            _addOptionBtn.FlatAppearance.BorderSize = 0;
            _addOptionBtn.FlatStyle = FlatStyle.Flat;
            _addOptionBtn.Size = new System.Drawing.Size((int)(40 * _screenScale), (int)(21 * _screenScale));
            _addOptionBtn.Name = "AddOptionBtn";
            _addOptionBtn.TabStop = true;
            _addOptionBtn.Click += new System.EventHandler(AddOptionBtn_Click);
        }

        public MultipleChoiceMA Problem
        {
            get
            {
                return _problem;
            }
            set
            {
                _problem = value;
                UpdateCheckBoxes();
            }
        }

        private void UpdateCheckBoxes()
        {
            int count = 0;
            this._screenScale = Utils.GetHeightScale_Real();

            foreach (Bullet bullet in _problem.Bullets)
            {
                AddOptionControl(count, bullet);
                ++count;
            }
            ResetAddButton(count, false);

            while (count < checkList.Count)
            {
                checkList[count++].Hide();
            }
        }

        private void AddOptionControl(int index, Bullet bullet)
        {
            CheckBox check = null;
            if (index < checkList.Count)
            {
                check = checkList[index];
                if (!check.Visible)
                {
                    check.Show();
                }
            }
            else
            {
                check = new System.Windows.Forms.CheckBox();
                check.AutoSize = true;
                check.TabIndex = index + 1;
                check.Name = "checkBox" + check.TabIndex;
                check.TabStop = true;

                this.Controls.Add(check);
                checkList.Add(check);
                eventList.Add(new EventHandler(this.checkBox_CheckedChanged));

                check.CheckedChanged += eventList[index];
            }

            if (!string.Equals(check.Text, bullet.Text, StringComparison.Ordinal))
            {
                check.Text = bullet.Text;
            }
            if (check.Checked != bullet.Checked)
            {
                check.CheckedChanged -= eventList[index];
                check.Checked = bullet.Checked;
                check.CheckedChanged += eventList[index];
            }

            int top, left;
            GetLocation(index, out top, out left);
            if (check.Location.X != left || check.Location.Y != top)
            {
                check.Location = new Point(left, top);
            }
        }

        private void GetLocation(int index, out int top, out int left)
        {
            int lines = index / LINE_COUNT;
            int inLine = index % LINE_COUNT;
            top = 3;
            if (lines == 0)
            {
                this.ScrollControlIntoView(checkList[0]);
            }
            else
            {
                CheckBox check = checkList[(lines - 1) * LINE_COUNT];
                int heigh = (int)(40 * _screenScale); // 处理下拉框过大bug
                if (heigh <= check.Height)
                {
                    heigh = check.Height + (int)Math.Ceiling(6 * _screenScale);
                }
                top = check.Top + heigh; //数学公式原来40像素太窄，改为适应框选框大小
            }

            left = 3;
            if (inLine > 0)
            {
                CheckBox check = checkList[index - 1];
                int width = (int)(40 * _screenScale); // 处理下拉框过大bug
                if (width <= check.Width)
                {
                    width = check.Width + (int)Math.Ceiling(6 * _screenScale);
                }
                left = check.Left + width;//数学公式原来100像素太宽，改为适应框选框的大小
            }
            else if (lines > 0)
            {
                left = checkList[0].Left;
            }
        }

        private void ResetAddButton(int bulletsCount, bool showBottom)
        {
            Size designSize = new System.Drawing.Size((int)(40 * _screenScale), (int)(21 * _screenScale));
            if ((checkList.Count > 0) && (designSize.Height != checkList[0].Height))
            {
                designSize = new System.Drawing.Size(designSize.Width * checkList[0].Height / designSize.Height, checkList[0].Height);
            }
            if (_addOptionBtn.Width != designSize.Width || _addOptionBtn.Height != designSize.Height)
            {
                _addOptionBtn.Size = designSize;
            }

            _addOptionBtn.TabIndex = bulletsCount + 1;
            int top = 3;
            int left = 3;
            if (bulletsCount > 0)
            {
                GetLocation(bulletsCount, out top, out left);
            }
            if (_addOptionBtn.Location.X != left || _addOptionBtn.Location.Y != top)
            {
                _addOptionBtn.Location = new Point(left, top);

                if (AfterOptionsAndButtonMoved != null) AfterOptionsAndButtonMoved(_screenScale, Height, showBottom);
            }
        }

        void AddOptionBtn_Click(object sender, EventArgs e)
        {
            if (Problem != null)
            {
                //确保控件在设计时显示问题的顺序与编辑时显示问题的顺序是一致的
                int count = Problem.Bullets.Count;
                Problem.AddOptions();
                AddOptionControl(count, Problem.Bullets[count]);
                ResetAddButton(count + 1, true);
            }
        }

        void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox check = sender as CheckBox;
            if (check != null)
            {
                this.Problem.ModifyAnswer(check.Text, check.Checked);
            }
        }
    }
}
