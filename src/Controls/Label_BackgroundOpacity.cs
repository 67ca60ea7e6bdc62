/*
 * Draws a translucent panel background with the control's Text centred on it, and grows the
 * control so the text fits. Setting Text or changing Font calls AdjustSize with a Graphics, which
 * measures the text and only ever enlarges Size. A subclass can override AdjustSize with an empty
 * body to turn resizing off. OnPaint lets the base class fill the background first, then draws the
 * text over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Rain.Controls
{
    /// <summary>
    /// 标签
    /// </summary>
    public class Label_BackgroundOpacity : Panel_BackgroundOpacity
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Label_BackgroundOpacity()
            : base()
        {
        }

        /// <summary>
        /// 字体
        /// </summary>
        [SettingsBindable(true)]
        [Bindable(true)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("RainControl")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The new text is stored before measuring, so AdjustSize sizes the control for it
                // and not for the old value.
                base.Text = value;
                using (Graphics g = this.CreateGraphics())
                {
                    AdjustSize(g);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// 当字体样式被修改
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A font change alters the measured text size, so the control is resized here as it is
            // when Text is set.
            AdjustSize(this.CreateGraphics());
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // 背景
            base.OnPaint(e);

            // 文本
            if (!string.IsNullOrEmpty(this.Text))
            {
                // With a 100 by 30 client area and text measuring 40 by 16, the text box starts at
                // X 30, Y 7.
                SizeF size = e.Graphics.MeasureString(this.Text, this.Font);
                RectangleF rect = this.ClientRectangle;

                // The text is centred inside the client area, so a partial repaint draws it at
                // the same position as a full one.
                rect.X = (rect.Width - size.Width) / 2;
                rect.Width = size.Width;

                rect.Y = (rect.Height - size.Height) / 2;
                rect.Height = size.Height;

                using (SolidBrush brush = new SolidBrush(this.ForeColor))
                {
                    e.Graphics.DrawString(this.Text, this.Font, brush, rect);
                }
            }
        }

        /// <summary>
        /// 调整控件大小
        /// </summary>
        /// <param name="g"></param>
        protected virtual void AdjustSize(System.Drawing.Graphics g)
        {
            // The measurement uses the current Font, so Font must already hold its new value when
            // this runs.
            SizeF size = g.MeasureString(this.Text, this.Font);
            Size controlSize = this.Size;

            // The width only grows. Text measuring 52.7 wide in a 40-wide control gives floor 52
            // plus 6, so the width becomes 58.
            if (this.Size.Width < size.Width)
            {
                controlSize.Width = (int)System.Math.Floor(size.Width);
                controlSize.Width += 6;
            }

            // The height likewise grows only when the text is taller, becoming the floor of the
            // measured height.
            if (this.Size.Height < size.Height)
            {
                controlSize.Height = (int)System.Math.Floor(size.Height);
                controlSize.Width += 4;
            }

            // Size is assigned once. If neither branch ran, it is set to its current value.
            this.Size = controlSize;
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
