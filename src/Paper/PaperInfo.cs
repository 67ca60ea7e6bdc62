/*
 * Creates and describes "paper" presentations in PowerPoint. PreparePaper opens a new presentation
 * and strips its master placeholders and custom layouts. It sets a vertical 16:10 page, adds a
 * front-page layout with a centered title, and inserts a tagged first slide that carries a tip
 * textbox. IsPaper later recognizes such a deck by that tag. PaperInfo is the serializable
 * description of a paper: user ID, auth and language are read live from add-in state on every
 * access, and Slides holds PaperSlide wrappers that pair a PowerPoint slide with its converted
 * shapes and an optional problem.
 */
using Newtonsoft.Json;
using Rain.Logs;
using Rain.Paper;
using Rain.Problem;
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Rain.Paper
{
	public class NewPresRet : RainRet
	{
		public bool Pushed { get; set; }
		public int paperID { get; set; }
		public string URL { get; set; }

		public NewPresRet()
		{
			Status = 0;
			paperID = -1;
		}
	}


	public class PaperInfo : IRainAPI
	{
		#region Properties
		/// <summary>
		/// Get the paper id.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int? ID { get; set; }

		/// <summary>
		/// Get and set the paper title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Get and set the paper width
		/// </summary>
		public float Width { get; set; }

		/// <summary>
		/// Get and set the paper height
		/// </summary>
		public float Height { get; set; }

		/// <summary>
		/// Get the user id
		/// </summary>
		public int UserID
		{
			// Reads through to the active user each time, so the value follows whichever user is
			// active when serialized.
			get
			{
				return Globals.ThisAddIn.ActiveUser.UserID;
			}
		}

		/// <summary>
		/// Get the Client Auth
		/// </summary>
		public string Auth
		{
			get
			{
				return Globals.ThisAddIn.ActiveUser.Auth;
			}
		}

		/// <summary>
		/// Get the Client Version
		/// </summary>
		public string Version
		{
			get
			{
				return "1.2";
			}
		}

		/// <summary>
		/// Get the language of this paper
		/// </summary>
		public string Language
		{
			get
			{
				return ResourcesManager.CurrentUsedCultureName;
			}
		}

		private List<PaperSlide> _slides;
		/// <summary>
		/// Get the Slide objects array
		/// </summary>
		public List<PaperSlide> Slides
		{
			get
			{
				return _slides;
			}
		}

		#endregion

		/// <summary>
		/// ID starts null, and its NullValueHandling.Ignore attribute then leaves it out of the
		/// JSON entirely.
		/// </summary>
		public PaperInfo()
		{
			this.ID = null;
			this._slides = new List<PaperSlide>();
		}

		public static bool IsPaper(Presentation Pres)
		{
			bool result = false;
			try
			{
				// PowerPoint slide indexes are 1-based, so Slides[1] is the first slide. The count
				// check avoids indexing an empty deck, and any exception leaves the result false.
				if (Pres.Slides.Count>0)
				{
					result = PPTTagUtils.IsPaperTitle(Pres.Slides[1]);
				}
			}
			catch
			{

			}
			return result;
		}

		/// <summary>
		/// create a new paper
		/// </summary>
		/// <returns></returns>
		public static Presentation PreparePaper()
		{

			// The returned number is passed to the closing Log call at the end, pairing the start
			// and finish entries of this operation.
			int num = BehaviorLogManager.Log(-1, 401, DateTime.Now.ToUniversalTime());
			// Shapes are gathered first and deleted afterwards, because deleting while enumerating
			// the COM collection would shift the items being walked.
			List<Shape> deleteList = new List<Shape>();
			Presentation paper = Globals.ThisAddIn.Application.Presentations.Add(MsoTriState.msoTrue);
			foreach (Shape placeholder in paper.SlideMaster.Shapes.Placeholders)
			{
				deleteList.Add(placeholder);
			}

			foreach (var s in deleteList)
			{
				s.Delete();
			}

			var deleteLayoutList = new List<CustomLayout>();
			foreach (CustomLayout customLayout in paper.SlideMaster.CustomLayouts)
			{
				deleteLayoutList.Add(customLayout);
			}
			foreach (CustomLayout customLayout in deleteLayoutList)
			{
				customLayout.Delete();
			}

			paper.PageSetup.SlideOrientation = Microsoft.Office.Core.MsoOrientation.msoOrientationVertical;
			paper.PageSetup.SlideSize = Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen16x10;

			try
			{
				// Below version 14, except WPP, the width is forced to 5/8 of the height, the
				// 10:16 portrait ratio. For example, height 720 gives width 450. Failures here are
				// ignored so the paper is still created.
				if ((int)Globals.ThisAddIn.AppVersion < 14 && Globals.ThisAddIn.AppVersion != ThisAddIn.ApplicationVersion.WPP)
				{
					float width = paper.PageSetup.SlideHeight * 5 / 8;
					if (paper.PageSetup.SlideWidth != width)
						paper.PageSetup.SlideWidth = width;
				}
			}
			catch
			{

			}

			// The layout is added at index 1, becoming the first layout of the otherwise emptied
			// master.
			CustomLayout cl = paper.SlideMaster.CustomLayouts.Add(1);
			cl.Name = Properties.Resources.String_PAPER_CUSTOMLAYOUT_FRONTPAGENAME;
			if (cl.Shapes.HasTitle == MsoTriState.msoTrue)
			{
				var title = cl.Shapes.Title;
				title.Height = cl.Height / 6;
				title.Width = cl.Width * 0.9f;
				title.TextFrame.HorizontalAnchor = Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorCenter;
				title.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
				title.TextFrame.Orientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal;
				title.TextFrame.TextRange.Font.Size = 26;
				title.TextFrame.TextRange.Text = Properties.Resources.String_PAPER_FRONTPAGE_TITLEPLACEHOLDER;
				// Centers the title: a layout height of 720 and a title height of 120 (720/6) give
				// a top of 300.
				title.Top = (cl.Height - title.Height) / 2;
				title.Left = (cl.Width - title.Width) / 2;
			}

			Slide slide = paper.Slides.AddSlide(1, cl);
			// This tag is what IsPaper checks on the first slide to recognize the presentation as
			// a paper.
			PPTTagUtils.SetSlideTag(slide, PPTTagUtils.PAPER_TAG, "PaperTitle", false);
			
			// The textbox sits 10 points in from each side (width minus 20), is 80 high, and has
			// its top 100 above the bottom edge.
			Shape shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, paper.PageSetup.SlideHeight - 100, paper.PageSetup.SlideWidth - 20, 80);
			shape.Fill.Visible = MsoTriState.msoFalse;
			shape.Line.Visible = MsoTriState.msoFalse;
			setTips(shape, Properties.Resources.String_PAPER_FRONTPAGE_TIP_TEXT, 20);

			BehaviorLogManager.Log(num, 401, null, DateTime.Now.ToUniversalTime(), true);

			return paper;
		}

		#region SetPaperTips
		protected static void setTips(Shape shape, string tips, int fontSize)
		{

			// Auto-size is turned off so the box keeps the size the caller gave it whatever the
			// tip text length.
			shape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;

			shape.TextFrame.TextRange.Text = tips;
			shape.TextFrame.TextRange.ParagraphFormat.Bullet.Type = Microsoft.Office.Interop.PowerPoint.PpBulletType.ppBulletNone;
			shape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
			shape.TextFrame.Orientation = Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal;

			shape.Fill.ForeColor.RGB = System.Drawing.Color.Transparent.ToArgb();
			shape.Line.ForeColor.RGB = System.Drawing.Color.Transparent.ToArgb();
			shape.Line.Weight = 1;
			shape.TextFrame.TextRange.Font.Color.RGB = 255;
			shape.TextFrame.TextRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment.ppAlignLeft;
			shape.TextFrame.TextRange.IndentLevel = 1;
			shape.TextFrame.TextRange.Font.Size = fontSize;
			shape.TextFrame.WordWrap = MsoTriState.msoTrue;


		}

		#endregion
	}

	public class PaperSlide
	{

		public PaperSlide(Slide pptSlide)
		{
			this.pptSlide = pptSlide;
			// The capacity is preset to the slide's shape count, but the list starts empty until
			// shapes are added.
			this.Shapes = new List<Rain.PPTalk.Shape>(pptSlide.Shapes.Count);

		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public RainProblem Problem;

		public List<Rain.PPTalk.Shape> Shapes { get; set; }

		public Microsoft.Office.Interop.PowerPoint.Slide GetPPTSlide()
		{
			return pptSlide;
		}

		/// <summary>
		/// As a private field without a JSON attribute, it is not serialized and is reachable only
		/// through GetPPTSlide.
		/// </summary>
		Microsoft.Office.Interop.PowerPoint.Slide pptSlide;
	}

}
