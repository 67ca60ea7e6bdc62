/*
 * A WinForms Panel that paints its BackColor at a configurable alpha instead of an opaque fill, so
 * the parent's drawing shows through. BackgroundOpacity maps a 0 to 100 percent value to an alpha
 * of 0 to 255. Invalidate(Region) pushes a repaint up the parent chain to the nearest Form,
 * invalidating parents and overlapping siblings so whatever lies behind is redrawn first. The
 * label and button subclasses draw text and hover overlays on top through the protected
 * PaintBackground.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Rain.Controls
{
    /// <summary>
    /// 带透明背景的面板
    /// </summary>
    public class Panel_BackgroundOpacity : Panel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Panel_BackgroundOpacity()
            : base()
        {
            // UserPaint routes all drawing through OnPaint, and the transparent back colour
            // support lets the background paint show the parent. With double buffering off,
            // OnPaint draws straight onto the window, so the translucent fill blends with what the
            // background paint left there.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, false);
            this.SetStyle(ControlStyles.DoubleBuffer, false);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            InitializeComponent();

            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        /// <summary>
        /// 当父级控件变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Panel_BackgroundOpacity_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.Paint += new PaintEventHandler(Parent_Paint);
            }
        }

        /// <summary>
        /// 获取或设置背景透明度
        /// </summary>
        [Category("RainControl")]
        public virtual int BackgroundOpacity
        {
            get
            {
                // Alpha 255 reads as 100, and alpha 128 gives 50.2, which rounds to 50.
                return (int)Math.Round(this._alpha / 2.55);
            }
            set
            {
                // Out-of-range values are clamped rather than rejected, so -5 becomes 0 and 150
                // becomes 100.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 100)
                {
                    value = 100;
                }
                // A value of 37 gives 94.35, stored as 94, which reads back as 36.86, rounded to
                // 37. A value of 50 gives 127.5, which Math.Round takes to the even 128.
                this._alpha = (int)Math.Round(value * 2.55);
                this.Invalidate();
            }
        }
        /// <summary>
        /// The default alpha of 255 means BackgroundOpacity 100, a fully opaque fill.
        /// </summary>
        protected int _alpha = 255;

        /// <summary>
        /// 刷新特定区域
        /// </summary>
        /// <param name="region"></param>
        public new void Invalidate(Region region)
        {
            // This hides Control.Invalidate(Region) rather than overriding it, so it runs only
            // when called through this type. The loop climbs one parent per pass.
            Control parent = this;
            while (parent.Parent != null)
            {
                // A translucent parent handles the region through this same method, which starts
                // its own climb from there.
                if (parent.Parent is Panel_BackgroundOpacity)
                {
                    (parent.Parent as Panel_BackgroundOpacity).Invalidate(region);
                }
                else
                {
                    // For any other parent, the parent and each sibling at the current level are
                    // invalidated so that whatever lies beneath gets redrawn.
                    parent.Parent.Invalidate(this.Region, false);

                    if (parent.Parent.Controls != null)
                    {
                        foreach (Control c in parent.Parent.Controls)
                        {
                            if (c != parent)
                            {
                                // The region is cloned so that Intersect does not change the
                                // caller's region, and each sibling gets its own clipped copy.
                                Region childRegion = region.Clone();
                                if (c.Region != null)
                                {
                                    childRegion.Intersect(c.Region);
                                }
                                else
                                {
                                    // A sibling without a custom Region is clipped to its full
                                    // size at origin.
                                    childRegion.Intersect(new Rectangle(Point.Empty, c.Size));
                                }

                                c.Invalidate(childRegion);
                            }
                        }
                    }
                }
                // The climb stops once a Form has been handled, so invalidation never goes past
                // the top-level form.
                if (parent.Parent is Form)
                {
                    break;
                }
                parent = parent.Parent;
            }
        }

        // 父级控件是否已经绘制
        private bool IsParentPainted;

        /// <summary>
        /// 父级控件被绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            if (this.Visible)
            {
                this.IsParentPainted = true;
            }
        }

        // 是否刷新
        private bool IsRefreshed;

        private Image _backgroundParent;

        // 父级显示状况是否改变
        private bool _isParentDisplayChanged;

        /// <summary>
        /// 获取或设置父级显示状况是否改变
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsParentDisplayChanged
        {
            get
            {
                return this._isParentDisplayChanged;
            }
            set
            {
                this._isParentDisplayChanged = value;
                // Setting the flag to true forces an immediate synchronous repaint through
                // Refresh, while false only stores it.
                if (this._isParentDisplayChanged)
                {
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// 在绘制时以设定的透明度绘制背景
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // 呈现假背景
            base.OnPaint(e);
            // At alpha 0 nothing is filled, leaving only what lies beneath.
            if (this._alpha > 0)
            {
                // Color.FromArgb replaces BackColor's own alpha with the stored one, and only the
                // clip rectangle is filled.
                PaintBackground(e.Graphics, (RectangleF)e.ClipRectangle, Color.FromArgb(this._alpha, this.BackColor));
            }
        }

        /// <summary>
        /// 绘制背景
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="drawColor"></param>
        protected static void PaintBackground(Graphics g, RectangleF rect, Color drawColor)
        {
            // The brush is created and disposed for each fill. Subclasses call this with their own
            // colours to shade over the background.
            using (SolidBrush brush = new SolidBrush(drawColor))
            {
                g.FillRectangle(brush, rect);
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
