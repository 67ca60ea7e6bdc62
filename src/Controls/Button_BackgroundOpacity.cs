using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Rain.Controls
{
    /// <summary>
    /// 按钮
    /// </summary>
    public class Button_BackgroundOpacity : Label_BackgroundOpacity
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Button_BackgroundOpacity()
            : base()
        {
            // The base Panel does not take focus or raise standard clicks. These styles make the
            // control act as a button.
            this.SetStyle(ControlStyles.StandardClick, true);
            this.SetStyle(ControlStyles.Selectable, true);
        }

        [Category("RainControl")]
        public virtual Color BackColor_MouseOver
        {
            get
            {
                if (_backColor_MouseOver.IsEmpty)
                {
                    if (this.BackColor.IsEmpty)
                    {
                        return Color.Empty;
                    }
                    else
                    {
                        // When no hover colour is set, it falls back to BackColor at 80% of its
                        // alpha. For example, A 255 becomes 204.
                        return Color.FromArgb((int)Math.Round(this.BackColor.A * 0.8), this.BackColor);
                    }
                }
                return this._backColor_MouseOver;
            }
            set
            {
                this._backColor_MouseOver = value;
            }
        }
        private Color _backColor_MouseOver = Color.Empty;

        [Category("RainControl")]
        public virtual Color BackColor_MouseDown
        {
            get
            {
                if (_backColor_MouseDown.IsEmpty)
                {
                    if (this.BackColor_MouseOver.IsEmpty)
                    {
                        return Color.Empty;
                    }
                    else
                    {
                        // The pressed colour falls back in the same way, taking 80% of the hover
                        // colour's alpha. For example, 204 becomes 163, so the press shading is
                        // derived from BackColor in two steps.
                        return Color.FromArgb((int)Math.Round(this.BackColor_MouseOver.A * 0.8), this.BackColor_MouseOver);
                    }
                }
                return this._backColor_MouseDown;
            }
            set
            {
                this._backColor_MouseDown = value;
            }
        }
        private Color _backColor_MouseDown = Color.Empty;

        /// <summary>
        /// 调整控件大小
        /// </summary>
        /// <param name="g"></param>
        protected override void AdjustSize(Graphics g)
        {

        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // 背景
            base.OnPaint(e);

            // 悬停
            if (this.IsMouseOver)
            {
                // The overlay is painted on top of the base background, which is already drawn.
                // Hover and press shading add to it rather than replacing it.
                if (this._mouseDown)
                {
                    Panel_BackgroundOpacity.PaintBackground(e.Graphics, e.ClipRectangle, this.BackColor_MouseDown);
                }
                else
                {
                    Panel_BackgroundOpacity.PaintBackground(e.Graphics, e.ClipRectangle, this.BackColor_MouseOver);
                }
            }

            // 文本
            if (!string.IsNullOrEmpty(this.Text))
            {
                SizeF size = e.Graphics.MeasureString(this.Text, this.Font);
                RectangleF rect = this.ClientRectangle;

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

        private bool _mouseDown;

        /// <summary>
        /// 当鼠标进入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            this.Invalidate();
        }

        /// <summary>
        /// 当鼠标离开
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            this.Invalidate();
        }

        /// <summary>
        /// 当鼠标按下
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The pressed flag is set even when the pointer is off the control. A repaint is only
            // needed when the pointer is over it, because otherwise the overlay is not drawn.
            this._mouseDown = true;
            if (this.IsMouseOver)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// 当鼠标放开
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this._mouseDown = false;
            if (this.IsMouseOver)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// 鼠标是否在控件上
        /// </summary>
        private bool IsMouseOver
        {
            get
            {
                // Hover is read from the live cursor position at paint time rather than tracked
                // from enter and leave events. Enter and leave only trigger the repaint.
                return this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition));
            }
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
