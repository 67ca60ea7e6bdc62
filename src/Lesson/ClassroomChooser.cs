/*
 * Hosts four page controls in one panel and switches between them, resizing the form to the active
 * page and keeping it centred. Pages navigate through ContentAction, which calls ContentChange: it
 * shows the page and then passes the parameter to pages that implement IDataSource. Closing is
 * refused while RefreshingUI is set; otherwise CloseRequested is set. BeginDrag, MoveWithMouse and
 * EndDrag let pages drag the window by tracking screen mouse deltas, and MoveWithMouse only has an
 * effect between BeginDrag and EndDrag.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Rain.Lesson {
	public partial class ClassroomChooser : RainForms.ShadowForm {
		/// <summary>
		/// These are indexes into pages, so each value must stay below the array length of 4.
		/// </summary>
		public const int CLASSROOM_LIST = 0;
		public const int NEW_COURSE = 1;
		public const int NEW_CLASSROOM = 2;
		public const int WELCOME_PAGE = 3;
		/// <summary>
		/// -1 means no page has been shown yet, so the first setPage call hides nothing.
		/// </summary>
		private int activePageIndex = -1;
		private UserControl[] pages = new UserControl[4];
		/// <summary>
		/// Points at ContentChange, so invoking it with (NEW_COURSE, data) shows that page and
		/// hands data to it.
		/// </summary>
		public Action<int, object> ContentAction;
		private bool _mouseDown;
		/// <summary>
		/// Last screen mouse position seen while dragging; each move applies only the delta since
		/// this point.
		/// </summary>
		private Point _mouseLocation_Screen = Point.Empty;
		internal bool RefreshingUI { get; set; }
		internal bool CloseRequested { get; set; }

		public ClassroomChooser()
		{
			InitializeComponent();
			this.RefreshingUI = false;
			this.CloseRequested = false;
            this.SkinMobile = true;

			ContentAction = new Action<int, object>(ContentChange);

			// Each page receives this form so it can call back; pages are created once and reused,
			// so their state survives page switches.
			pages[CLASSROOM_LIST] = new ClassroomList(this);
			pages[NEW_COURSE] = new NewCourse(this);
			pages[NEW_CLASSROOM] = new NewClassroom(this);
			pages[WELCOME_PAGE] = new NullCourseTip(this);

			setPage(CLASSROOM_LIST);
		}

		public bool ShowSlidesChecked {
			get {
				// False when the list page is missing or is not a ClassroomList; otherwise mirrors
				// its checkbox.
				return pages[CLASSROOM_LIST] != null && pages[CLASSROOM_LIST] is ClassroomList && (pages[CLASSROOM_LIST] as ClassroomList).F5checkBoxChecked;
			}
		}
		public RainLesson ActivingLesson {
			get {
				if(pages[CLASSROOM_LIST] != null && pages[CLASSROOM_LIST] is ClassroomList) {
					return (pages[CLASSROOM_LIST] as ClassroomList).ActivingLesson;
				}
				return null;
			}
		}
		/// <summary>
		/// The page is shown before SetDataSource runs, so the data source's control is already
		/// added and visible when it receives the data.
		/// </summary>
		private void ContentChange(int page, object pageParam)
		{
			setPage(page);
			if(typeof(IDataSource).IsAssignableFrom(pages[page].GetType())) {
				(pages[page] as IDataSource).SetDataSource(pageParam);
			}
		}

		public void setPage(int index)
		{
			// Indexes that are already active or out of range are ignored.
			if(index != activePageIndex) {
				if(index >= 0 && index < pages.Length) {
					// The current centre is kept so the resized form can be re-centred on it.
					// Example: a form at (100,100) sized 560x333 has its centre at (380,266); a
					// 400x300 page then moves the form to (180,116).
					Point selfPlace = Point.Empty;
					if(this.IsHandleCreated) {
						selfPlace = new Point(this.Location.X + this.Width / 2, this.Location.Y + this.Height / 2);
					}

					var UC = pages[index];
					// Pages are added on first display and never removed; switching only toggles
					// Visible.
					if(!this.pagePanel.Controls.Contains(UC)) {
						this.pagePanel.Controls.Add(UC);
					}
					if(activePageIndex != -1) {
						pages[activePageIndex].Visible = false;
					}
					this.Height = UC.Height;
					this.Width = UC.Width;
					UC.Visible = true;

					if(this.IsHandleCreated) {
						Point pt = new Point(selfPlace.X - this.Width / 2, selfPlace.Y - (int)((float)this.Height / 2));
						if(this.Location != pt) {
							this.Location = pt;
						}
					} else {
						Rectangle rc = Rectangle.Empty;
						try {
							// Centres the form on the screen of the add-in host's active window;
							// any failure falls back to the primary working area.
							rc = Utils.GetScreenWorkingArea_Real(new IntPtr(Globals.ThisAddIn.Application.ActiveWindow.HWND));
						} catch {
							rc = SystemInformation.WorkingArea;
						}

						// Example: a 1920x1040 area at (0,0) and a 560x333 form give a position of
						// (680,353).
						this.SetDesktopLocation((rc.Width - this.Width) / 2 + rc.Left, (rc.Height - this.Height) / 2 + rc.Top);
					}
					activePageIndex = index;
				}
			}
		}

		private void ClassroomChooser_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(RefreshingUI) {
				e.Cancel = true;
				return;
			}
			this.CloseRequested = true;
		}

		internal void BeginDrag()
		{
			this._mouseLocation_Screen = Control.MousePosition;
			this._mouseDown = true;
		}

		internal void EndDrag()
		{
			this._mouseDown = false;
		}

		internal void MoveWithMouse()
		{
			if(_mouseDown) {
				Point newPos = Control.MousePosition;
				if(newPos != _mouseLocation_Screen) {
					// Example: window at (200,150), anchor (500,400), mouse now at (510,395) moves
					// the window to (210,145) and makes (510,395) the new anchor.
					this.Location = new Point(this.Location.X + (newPos.X - _mouseLocation_Screen.X), this.Location.Y + (newPos.Y - _mouseLocation_Screen.Y));
					_mouseLocation_Screen = newPos;
				}
			}
		}
	}
}
