/*
 * A Windows Forms editor for HTML text. It shows one or two rich-text panes plus a row of
 * overlapping pop-out group boxes for swap, remove, clean, file, toggle, "get next tag" and search
 * actions. Most actions read txtLeft and write either to txtRight (when the OneOrTwo toggle is on)
 * or back into txtLeft. Shared state ties the actions together. bolToggles holds the pane mode and
 * auto-scroll, eCleanerType remembers the last Clean choice for reuse by Get Next, and
 * lstSearchIndices is rebuilt by Search and dropped on every edit. Controls are built once in
 * initObjects and laid out by placeObjects on first activation and on each resize.
 */
using StringLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObdeRen.classObdeRen;

namespace HTML_ator
{
	/// <summary>
	/// The form builds all of its controls in code. InitializeComponent only sets the size, icon
	/// and title.
	/// </summary>
	public class formHTMLator : Form
	{
		/// <summary>
		/// Holds the formatting chosen by the last Clean button, NoIndent by default.
		/// cMBP_HTMLTagList_Click reuses it to format Get Next results the same way.
		/// </summary>
		public enuCleanerType eCleanerType
		{
			get { return _eCleanerType; }
			set { if (_eCleanerType != value) { _eCleanerType = value; } }
		}
		/// <summary>
		/// Tells which group box hosts the tag button list. Its value indexes szSearchControls, so
		/// the two enum values must be 0 and 1.
		/// </summary>
		private enuHTMLTagsLocation eHTMLTagsLocation
		{
			get { return _eHTMLTagsLocation; }
			set
			{
				if (_eHTMLTagsLocation != value)
				{
					// The shift is computed from the old height before the field changes. Going
					// from GetNext (71 high) to Search (210 high) moves Top by 71 - 210 = -139, so
					// the bottom edge stays put while the box grows upward.
					grbSearch.Top += (szSearchControls[(int)_eHTMLTagsLocation].Height - szSearchControls[(int)value].Height);

					_eHTMLTagsLocation = value;

					switch (_eHTMLTagsLocation)
					{
						// Controls.Add reparents the tag list, taking it out of whichever group
						// box held it before.
						case enuHTMLTagsLocation.GetNext: grbGetNext.Controls.Add(cMBP_HTMLTagList); cMBP_HTMLTagList.Location = new Point(grbGetNext.Area_Contents.Location.X, pnlGetNextToggles.Bottom); break;
						case enuHTMLTagsLocation.Search: grbSearch.Controls.Add(cMBP_HTMLTagList); cMBP_HTMLTagList.Location = new Point((grbSearch.Width - cMBP_HTMLTagList.Width) / 2, txtSearch.Bottom); cMBP_HTMLTagList.BringToFront(); break;
					}

					// Reads the property again, now returning the new value, so the size matches
					// the location just set.
					grbSearch.Size = szSearchControls[(int)eHTMLTagsLocation];
					placeSearchControlObjects();
				}
			}
		}
		#region control objects
		/// <summary>
		/// The main pane. Search, Get Next, paste, load and save all work on its text.
		/// </summary>
		private RichTextBox txtLeft = new RichTextBox();
		/// <summary>
		/// Visible only in two-pane mode, where it receives the results of most actions.
		/// </summary>
		private RichTextBox txtRight = new RichTextBox();
		/// <summary>
		/// The order of this list fixes the right-to-left layout and the stacking of the group
		/// boxes. grb_setZLevels expects exactly seven entries.
		/// </summary>
		private List<groupBox> lstGrb = new List<groupBox>();
		private enum enuHTMLCleaner_PeelReturnType
		{
			TagOpen,
			TagClose,
			Text,
			_numHTMLCleaner_PeelReturnType,
		}
		/// <summary>
		/// Splits off the first token of strHTML into strFront and reports its kind; strHTML itself
		/// is not changed. For example, "abc&lt;p&gt;" yields "abc" as Text, and "&lt;/p&gt;x"
		/// yields "&lt;/p&gt;" as TagClose. Empty input returns Text and leaves strFront as the
		/// caller passed it.
		/// </summary>
		private enuHTMLCleaner_PeelReturnType HtmlCleaner_PeelFront(string strHTML, ref string strFront)
		{
			if (strHTML.Length == 0) return enuHTMLCleaner_PeelReturnType.Text;

			//what is the start of the first tag
			int intTag_Open = strHTML.IndexOf('<'); //return 0 impiles it starts with the tag
			int intTag_Close = strHTML.IndexOf('>');

			// A leading '<' makes the front run through the first '>', or to the end when no '>'
			// follows. A tag is a closing tag only when '/' is its second character.
			if (intTag_Open == 0)
			{
				strFront = intTag_Close > intTag_Open ? strHTML.Substring(0, intTag_Close + 1) : strHTML;
				return (strHTML.Length > 1 && strHTML[1] == '/') ? enuHTMLCleaner_PeelReturnType.TagClose : enuHTMLCleaner_PeelReturnType.TagOpen;
			}
			else
			{
				//html is only text
				if (intTag_Open > 0) //text followed by tag
					strFront = strHTML.Substring(0, intTag_Open);
				else
					strFront = strHTML; //text alone
				return enuHTMLCleaner_PeelReturnType.Text;
			}
		}

		/// <summary>
		/// Joins lines into one. The loop is needed because one Replace pass removes only one space
		/// after each newline. Example: "a\n   b\r\nc" becomes "ab\rc", since only '\n' is removed
		/// and '\r' stays.
		/// </summary>
		private string HTMLConcat(string strHTML)
		{
			while (strHTML.Contains("\n ")) strHTML = strHTML.Replace("\n ", "\n"); //remove the leading whitespace
			strHTML = strHTML.Replace("\n", "");//remove newlines
			return strHTML;
		}


		/// <summary>
		/// Rebuilds the markup one token per line, indenting with strTab_Base for each open tag.
		/// Trace for "&lt;a&gt;&lt;b&gt;x&lt;/b&gt;&lt;/a&gt;" with two spaces: the lines are "
		/// &lt;a&gt;", "    &lt;b&gt;", "    x" and "    &lt;/b&gt;"; the indent then drops to two
		/// spaces for "  &lt;/a&gt;". A close tag only shortens the indent while it is longer than
		/// one step, so the indent never falls below one step. An empty base gives unindented
		/// lines.
		/// </summary>
		private string HtmlCleaner(string strHTML, string strTab_Base)
		{
			while (strHTML.Contains("\r ")) strHTML = strHTML.Replace("\r ", "\r"); //RmoveLeadingWhitespace
			strHTML = strHTML.Replace("\n", "").Replace("\r", "").Replace("\t", "").Trim(); //remove all original whitespace
			string strReturn = "";
			string strFront = "";
			string strTab = "";
			// Every pass removes a non-empty front. A tag front holds at least '<', and a text
			// front stops before a '<' at index > 0, so the loop always ends.
			while (strHTML.Length > 0)
			{
				strFront = "";
				enuHTMLCleaner_PeelReturnType ePeelReturnType = HtmlCleaner_PeelFront(strHTML, ref strFront);
				// The indent deepens before the open tag is written, so the tag itself sits one
				// level in.
				if (ePeelReturnType == enuHTMLCleaner_PeelReturnType.TagOpen) strTab += strTab_Base; //remember when we open a tag

				// Every line, the first included, starts with "\r\n", so the result begins with an
				// empty line.
				strReturn += ("\r\n" + strTab + strFront.Trim());//shave off original whitespace and append with an insert whitespace

				strHTML = strHTML.Substring(strFront.Length).Trim(); //shave the front of the html and remove original whitespace 

				//after a closed tag, we understand we have to shave that closed tag's line
				if (ePeelReturnType == enuHTMLCleaner_PeelReturnType.TagClose)
					if (strTab.Length > strTab_Base.Length) strTab = strTab.Substring(strTab_Base.Length);

			}
			return strReturn;
		}





		#endregion


		#region state switches
		/// <summary>
		/// One open/closed flag per group box, seven in all to match lstGrb. grb_click indexes it
		/// by enuGrbList value.
		/// </summary>
		bool[] bolGrbVisible = new bool[7];
		/// <summary>
		/// One flag per enuToggleList value. All start false, so the form opens in one-pane mode
		/// without auto-scroll.
		/// </summary>
		bool[] bolToggles = new bool[(int)enuToggleList._num];
		#endregion
		#region messaging
		/// <summary>
		/// Drives the title-bar messages. Every 2000 ms the title moves to the next queued message
		/// or back to the file name.
		/// </summary>
		private Timer tmrMessage = new Timer();
		#endregion
		/// <summary>
		/// One button per HTML tag. It lives in grbGetNext or grbSearch, depending on
		/// eHTMLTagsLocation.
		/// </summary>
		private classMultiButtonPic cMBP_HTMLTagList = new classMultiButtonPic();

		#region HTML Tag Controls
		private Panel pnlGetNextToggles = new Panel();
		/// <summary>
		/// One radio button per option, all inside pnlGetNextToggles, so they form a single group
		/// where only one is checked.
		/// </summary>
		private RadioButton[] rdbGetNextToggles = new RadioButton[(int)enuHTMLTagsControlOptions._num];
		#endregion
		#region gropBox
		private groupBox
			grbSwap = new groupBox(),
			grbRemove = new groupBox(),
			grbGetNext = new groupBox(),
			grbToggle = new groupBox(),
			grbSearch = new groupBox(),
			grbClean = new groupBox(),
			grbFile = new groupBox();
		#endregion
		#region Search Controls
		private TextBox txtSearch = new TextBox();
		private classLabelButton lbtnSearch_Next = new classLabelButton();
		private classLabelButton lbtnSearch_Previous = new classLabelButton();
		private classLabelButton lbtnSearch_HTMLTag = new classLabelButton();
		private classLabelButton lbtnSearch_Go = new classLabelButton();
		private CheckBox chbSearch_MatchCase = new CheckBox();
		#endregion
		#region RichTextBox Controls
		private classLabelButton lbtnMoveLeftToRight = new classLabelButton();
		private classLabelButton lbtnMoveRightToLeft = new classLabelButton();
		private classLabelButton lbtnPaste = new classLabelButton();
		private classLabelButton lbtnCursorIndex = new classLabelButton();
		/// <summary>
		/// A hidden editor laid over lbtnCursorIndex while the user types a caret position.
		/// </summary>
		private TextBox txtCursorIndex = new TextBox();
		#endregion
		#region Search Buttons
		private Label lblSearch = new Label();
		#endregion
		/// <summary>
		/// Starts at GetNext, matching buildHTMLTagsMultiButton, which first puts the tag list into
		/// grbGetNext.
		/// </summary>
		private enuHTMLTagsLocation _eHTMLTagsLocation = enuHTMLTagsLocation.GetNext;

		private enuCleanerType _eCleanerType = enuCleanerType.NoIndent;

		/// <summary>
		/// Messages waiting for the timer to show them in the title bar, oldest first.
		/// </summary>
		private List<string> lstMessages = new List<string>();

		private IContainer components = null;

		/// <summary>
		/// InitializeComponent runs first so the form has its size before controls are built.
		/// Search_SetLabel then shows "(--/--)" because no search has run yet. Layout waits for the
		/// first Activated event.
		/// </summary>
		public formHTMLator()
		{
			InitializeComponent();
			ShowInTaskbar = true;
			initObjects();
			Search_SetLabel();
			this.SizeChanged += FormHTMLator_SizeChanged;
			Activated += FormHTMLator_Activated;
		}

		/// <summary>
		/// Lays out the panes from the current form size and the OneOrTwo toggle. Example: with
		/// Width 800 in two-pane mode, each pane is (800 - 25) / 2 = 387 wide, the left one at x 5
		/// and the right one at x 392. In one-pane mode the left pane gets 775 and the right pane
		/// and move buttons are hidden.
		/// </summary>
		private void placeObjects()
		{
			lbtnPaste.Location = new Point(5, 5);
			txtLeft.Width = txtRight.Width = bolToggles[(int)enuToggleList.OneOrTwo] ? (this.Width - 25) / 2 : this.Width - 25;
			lbtnMoveLeftToRight.Visible = lbtnMoveRightToLeft.Visible = txtRight.Visible = bolToggles[(int)enuToggleList.OneOrTwo];
			// Both panes and the cursor-index label start just below the Paste button. The pane
			// height then leaves 60 px below them.
			txtRight.Top = txtLeft.Top = lbtnCursorIndex.Top = lbtnPaste.Bottom;
			txtLeft.Height = txtRight.Height = this.Height - txtLeft.Top - 60;
			txtLeft.Left = 5;
			txtRight.Left = txtLeft.Right;
			lbtnMoveRightToLeft.Location = new Point(txtLeft.Right - lbtnMoveRightToLeft.Width, lbtnPaste.Top);
			lbtnMoveLeftToRight.Location = new Point(txtRight.Left, lbtnPaste.Top);
			lbtnCursorIndex.Location = new Point(lbtnPaste.Right, lbtnPaste.Top);


			placeSearchControlObjects();
			placeGroupBoxes();
			//correct bad records;
			if (szSearchControls[0].Width == 0)
			{
				szSearchControls[0] = new Size(391, 71);
				szSearchControls[1] = szSearchControls[0];
			}

			grbSearch.Size = szSearchControls[(int)eHTMLTagsLocation];
		}

		/// <summary>
		/// Both branches chain positions from one anchor. Next is right-aligned to txtSearch's
		/// right edge, Previous and Match Case stack leftward from it, and txtSearch sits below
		/// that row. In Search mode the row starts below the tag list rather than at the top of the
		/// content area.
		/// </summary>
		private void placeSearchControlObjects()
		{
			//enuHTMLTagsLocation
			switch (eHTMLTagsLocation)
			{
				case enuHTMLTagsLocation.GetNext:
					lblSearch.Location = grbSearch.Area_Contents.Location;
					lbtnSearch_HTMLTag.Location = new Point(lblSearch.Right, lblSearch.Top);
					lbtnSearch_Next.Location = new Point(txtSearch.Right - lbtnSearch_Next.Width, lblSearch.Top);
					lbtnSearch_Previous.Location = new Point(lbtnSearch_Next.Left - lbtnSearch_Previous.Width, lblSearch.Top);
					chbSearch_MatchCase.Location = new Point(lbtnSearch_Previous.Left - chbSearch_MatchCase.Width, lblSearch.Top);
					txtSearch.Location = new Point(lblSearch.Left, lbtnSearch_Previous.Bottom);
					lbtnSearch_Go.Location = new Point(txtSearch.Right, txtSearch.Top);
					break;
				case enuHTMLTagsLocation.Search:
					cMBP_HTMLTagList.Location = grbSearch.Area_Contents.Location;
					lblSearch.Location = new Point(cMBP_HTMLTagList.Left, cMBP_HTMLTagList.Bottom);
					lbtnSearch_HTMLTag.Location = new Point(lblSearch.Right, lblSearch.Top);
					lbtnSearch_Next.Location = new Point(txtSearch.Right - lbtnSearch_Next.Width, lblSearch.Top);
					lbtnSearch_Previous.Location = new Point(lbtnSearch_Next.Left - lbtnSearch_Previous.Width, lblSearch.Top);
					chbSearch_MatchCase.Location = new Point(lbtnSearch_Previous.Left - chbSearch_MatchCase.Width, lblSearch.Top);
					txtSearch.Location = new Point(lblSearch.Left, lbtnSearch_Previous.Bottom);
					lbtnSearch_Go.Location = new Point(txtSearch.Right, txtSearch.Top);
					break;
			}
		}

		/// <summary>
		/// Places each box with its bottom-right corner at p, starting at (Width - 25, Height -
		/// 45). The next box's right edge then moves left by the width minus Area_Text.Left, so
		/// neighbouring boxes overlap by Area_Text.Left pixels. grb_setZLevels then decides which
		/// box covers which.
		/// </summary>
		private void placeGroupBoxes()
		{
			Point p = new Point(this.Width - 25, this.Height - 45);
			for (int i = 0; i < lstGrb.Count; i++)
			{
				groupBox o = lstGrb[i];
				o.Location = new Point(p.X - o.Width, p.Y - o.Height);
				p.X -= (o.Width - o.Area_Text.Left); //must always be visible, pull behind
			}

			grb_setZLevels();
		}


		/// <summary>
		/// Creates and wires every control once. The group boxes go into lstGrb before they are
		/// built, so placeGroupBoxes and grb_setZLevels see all seven.
		/// </summary>
		private void initObjects()
		{
			tmrMessage.Interval = 2000;
			tmrMessage.Tick += TmrMessage_Tick;
			tmrMessage.Enabled = false;
			txtLeft.Multiline = txtRight.Multiline = true;
			txtLeft.Font = txtRight.Font = new Font("sans serif", 10);
			txtLeft.ScrollBars = txtRight.ScrollBars = RichTextBoxScrollBars.Vertical;
			this.Controls.Add(txtLeft);
			txtLeft.TextChanged += TxtLeft_TextChanged;
			this.Controls.Add(txtRight);

			lbtnMoveLeftToRight.AutoSize = lbtnMoveRightToLeft.AutoSize = lbtnPaste.AutoSize = true;
			this.Controls.Add(lbtnMoveLeftToRight); lbtnMoveLeftToRight.Text = ">"; lbtnMoveLeftToRight.Click += LbtnMoveLeftToRight_Click;
			this.Controls.Add(lbtnMoveRightToLeft); lbtnMoveRightToLeft.Text = "<"; lbtnMoveRightToLeft.Click += LbtnMoveRightToLeft_Click;
			this.Controls.Add(lbtnPaste); lbtnPaste.Text = "Paste"; lbtnPaste.Click += LbtnPaste_Click;
			this.Controls.Add(lbtnCursorIndex);
			lbtnCursorIndex.Text = "Cursor Index";
			lbtnCursorIndex.Width = txtCursorIndex.Width = 120;
			lbtnCursorIndex.Height = txtCursorIndex.Height;
			lbtnCursorIndex.eventHandler_Click = lbtnCursorIndex_click;
			this.Controls.Add(txtCursorIndex);
			txtCursorIndex.LostFocus += TxtCursorIndex_LostFocus;
			txtCursorIndex.KeyDown += TxtCursorIndex_KeyDown;
			//gather all group boxes
			lstGrb.Add(grbSearch);
			lstGrb.Add(grbGetNext);
			lstGrb.Add(grbRemove);
			lstGrb.Add(grbSwap);
			lstGrb.Add(grbClean);
			lstGrb.Add(grbToggle);
			lstGrb.Add(grbFile);
			//build each type of group box

			buildGrbSwap();
			buildGrbGetNext();
			buildGrbRemove();
			buildGrbToggle();
			buildGrbClean();
			buildGrbFile();
			buildSearchControls();
			// The compact size is used while the tag list sits in Get Next. The taller size makes
			// room for the list inside the search box. Both are indexed by enuHTMLTagsLocation.
			szSearchControls[(int)enuHTMLTagsLocation.GetNext] = new Size(391, 71);
			szSearchControls[(int)enuHTMLTagsLocation.Search] = new Size(391, 210);
			// Selection handlers are attached last, after every control exists.
			txtLeft.SelectionChanged += TxtLeft_SelectionChanged;
			txtRight.SelectionChanged += TxtRight_SelectionChanged;

		}

		/// <summary>
		/// A message shows at once when nothing is queued; otherwise it is appended to the queue.
		/// The timer is switched on either way, so the title changes again on its next tick.
		/// </summary>
		private void Message(string strMessage)
		{
			if (lstMessages.Count == 0)
			{
				this.Text = strMessage;
			}
			else
				lstMessages.Add(strMessage);
			tmrMessage.Enabled = true;
		}

		/// <summary>
		/// Each tick shows one queued message and keeps the timer running. With the queue empty it
		/// stops and restores Filename, which stays empty until a load or save.
		/// </summary>
		private void TmrMessage_Tick(object sender, EventArgs e)
		{
			tmrMessage.Enabled = false;
			if (lstMessages.Count > 0)
			{
				this.Text = lstMessages[0];
				lstMessages.RemoveAt(0);
				tmrMessage.Enabled = true;
			}
			else
				this.Text = Filename;

		}

		/// <summary>
		/// Navigation keys, deletion keys and keypad digits pass through, and Enter applies the
		/// value. Any other key is allowed only if its key value, read as a char, is '0' to '9',
		/// which covers the top-row digit keys.
		/// </summary>
		private void TxtCursorIndex_KeyDown(object sender, KeyEventArgs e)
		{
			string strAllowable = "0123456789";
			switch (e.KeyCode)
			{
				case Keys.Back:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Right:
				case Keys.Delete:
				case Keys.NumPad0:
				case Keys.NumPad1:
				case Keys.NumPad2:
				case Keys.NumPad3:
				case Keys.NumPad4:
				case Keys.NumPad5:
				case Keys.NumPad6:
				case Keys.NumPad7:
				case Keys.NumPad8:
				case Keys.NumPad9:
					break;
				case Keys.Return:
					setSelectionStart();
					break;
				default:
					char c = (char)e.KeyValue;
					e.SuppressKeyPress = !(strAllowable.Contains(c));
					break;
			}
		}

		/// <summary>
		/// Text that fails to parse leaves v at 0, so the caret goes to the start and the label
		/// keeps its old text. A valid number also becomes the label text.
		/// </summary>
		private void setSelectionStart()
		{
			int v = 0;
			try { v = Convert.ToInt32(txtCursorIndex.Text); lbtnCursorIndex.Text = txtCursorIndex.Text; } catch (Exception) { }
			txtLeft.SelectionStart = v;
			txtLeft.Focus();
			if (bolToggles[(int)enuToggleList.AutoScroll])
				txtLeft.ScrollToCaret();
			txtCursorIndex.Hide();
		}

		private void TxtCursorIndex_LostFocus(object sender, EventArgs e)
		{
			txtCursorIndex.Hide();
		}

		/// <summary>
		/// Covers the label with the editor, pre-filled with the caret position. The text is
		/// selected so that typing replaces it.
		/// </summary>
		public void lbtnCursorIndex_click(object sender, EventArgs e)
		{
			txtCursorIndex.Size = lbtnCursorIndex.Size;
			txtCursorIndex.Location = lbtnCursorIndex.Location;
			txtCursorIndex.BringToFront();
			txtCursorIndex.Text = txtLeft.SelectionStart.ToString();
			txtCursorIndex.Show();
			txtCursorIndex.Select(0, txtCursorIndex.Text.Length);
			txtCursorIndex.Focus();
		}
		/// <summary>
		/// Updates only while focused, so selection changes made by code in an unfocused pane do
		/// not overwrite the label.
		/// </summary>
		private void TxtRight_SelectionChanged(object sender, EventArgs e)
		{
			if (txtRight.Focused) lbtnCursorIndex.Text = txtRight.SelectionStart.ToString();
		}
		private void TxtLeft_SelectionChanged(object sender, EventArgs e)
		{
			if (txtLeft.Focused) lbtnCursorIndex.Text = txtLeft.SelectionStart.ToString();
		}

		/// <summary>
		/// Makes the first Activated event do the initial layout once. Later layouts come from
		/// SizeChanged and from the toggles.
		/// </summary>
		private bool bolActivated = false;
		private void FormHTMLator_Activated(object sender, EventArgs e)
		{
			if (bolActivated) return;
			placeObjects();
			bolActivated = true;
		}

		/// <summary>
		/// Every resize repeats the full layout, because pane widths and box positions all derive
		/// from Width and Height.
		/// </summary>
		private void FormHTMLator_SizeChanged(object sender, EventArgs e)
		{
			placeObjects();
		}


		#region grb management
		/// <summary>
		/// Opening a box raises it above the others. Opening Get Next also pulls the tag list back
		/// into it. Closing a box returns it to the depth recorded by grb_setZLevels, and closing
		/// Search also sends the tag list back to Get Next.
		/// </summary>
		private void grb_click(object sender, EventArgs e)//Whatever group box, this will toggle it and the search box when appropriate
		{
			groupBox grb = (groupBox)sender;
			classGroupBoxTag tag = (classGroupBoxTag)grb.Tag; //we are gaurenteed a Tag and in this form it is always a classGroupBoxTag
			//if we are here, a grab has been clicked

			bolGrbVisible[(int)tag.eGrb] = !bolGrbVisible[(int)tag.eGrb];

			if (bolGrbVisible[(int)tag.eGrb])
			{
				if (tag.eGrb == enuGrbList.GetNext) eHTMLTagsLocation = enuHTMLTagsLocation.GetNext;
				grb.BringToFront();
			}
			else
			{
				this.Controls.SetChildIndex(grb, tag.intZOrder_Index);
				if (tag.eGrb == enuGrbList.Search) eHTMLTagsLocation = enuHTMLTagsLocation.GetNext;
			}

			switch (tag.eGrb)
			{
				case enuGrbList.Search:
					if (bolGrbVisible[(int)tag.eGrb]) txtSearch.Focus();
					break;
				default:
					break;
			}



		}

		/// <summary>
		/// SendToBack runs from the last entry down to the first, so lstGrb[0] (Search) ends
		/// bottom-most and each box to its left lies above it. The resulting child index is stored
		/// in each tag for grb_click, and all boxes are marked closed. The loops assume seven
		/// boxes.
		/// </summary>
		private void grb_setZLevels()
		{
			for (int i = 6; i >= 0; i--) lstGrb[i].SendToBack();
			for (int i = 0; i <= 6; i++)
			{
				groupBox grb = lstGrb[i];
				classGroupBoxTag tag = (classGroupBoxTag)grb.Tag;
				tag.intZOrder_Index = this.Controls.GetChildIndex(grb);
				bolGrbVisible[i] = false;
			}
		}

		/// <summary>
		/// Adds one label button per enuSwapList value, stacked 15 px apart from the content
		/// origin. Width is the rightmost button edge. Height is twice the content top plus the
		/// final p.Y: with a content top of 15 and three buttons, p.Y ends at 60 and the height is
		/// 30 + 60 = 90.
		/// </summary>
		private void buildGrbSwap()
		{
			this.Controls.Add(grbSwap);
			grbSwap.Text = "Swap";
			grbSwap.Tag = new classGroupBoxTag(enuGrbList.Swap);
			grbSwap.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbSwap.Click += grb_click;
			Point p = grbSwap.Area_Contents.Location;

			int intWidth = 0;
			for (int i = 0; i < ((int)enuSwapList._num); i++)
			{
				enuSwapList eSw = (enuSwapList)i;
				classLabelButton lbtn = new classLabelButton();
				lbtn.AutoSize = true;
				lbtn.Text = eSw.ToString();
				lbtn.Tag = eSw;
				lbtn.Forecolor_Highlight = lbtn.Backcolor_Idle = grbSwap.BackColor;
				lbtn.Backcolor_Highlight = lbtn.Forecolor_Idle = grbSwap.ForeColor;
				lbtn.Location = p;
				if (intWidth < lbtn.Left + lbtn.Width) intWidth = lbtn.Left + lbtn.Width;
				p.Y += 15;
				lbtn.Click += lbtnSwap_Click;
				grbSwap.Controls.Add(lbtn);
			}
			grbSwap.Size = new Size(intWidth, 2 * grbSwap.Area_Contents.Location.Y + p.Y);
		}

		/// <summary>
		/// The button's Tag, set in buildGrbSwap, carries the chosen enuSwapList value.
		/// </summary>
		private void lbtnSwap_Click(object sender, EventArgs e)
		{
			classLabelButton lbtn = (classLabelButton)sender;
			enuSwapList eSw = (enuSwapList)lbtn.Tag;
			switch (eSw)
			{
				// In two-pane mode the result goes to txtRight. In one-pane mode it replaces
				// txtLeft.
				case enuSwapList.UnicodeToString: if (bolToggles[(int)enuToggleList.OneOrTwo]) txtRight.Text = StringLibrary.classStringLibrary.Unicode_ConvertToString(txtLeft.Text); else txtLeft.Text = StringLibrary.classStringLibrary.Unicode_ConvertToString(txtLeft.Text); break;

			}
		}
		/// <summary>
		/// Laid out like the Swap group, with each button's Tag holding its enuFileList value.
		/// </summary>
		private void buildGrbFile()
		{
			this.Controls.Add(grbFile);
			grbFile.Text = "File";
			grbFile.Tag = new classGroupBoxTag(enuGrbList.File);
			grbFile.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbFile.Click += grb_click;
			Point p = grbFile.Area_Contents.Location;

			int intWidth = 0;
			for (int i = 0; i < ((int)enuFileList._num); i++)
			{
				enuFileList eFile = (enuFileList)i;
				classLabelButton lbtn = new classLabelButton();
				lbtn.AutoSize = true;
				lbtn.Text = eFile.ToString();
				lbtn.Tag = eFile;
				lbtn.Forecolor_Highlight = lbtn.Backcolor_Idle = grbFile.BackColor;
				lbtn.Backcolor_Highlight = lbtn.Forecolor_Idle = grbFile.ForeColor;
				lbtn.Location = p;
				if (intWidth < lbtn.Left + lbtn.Width) intWidth = lbtn.Left + lbtn.Width;
				p.Y += 15;
				lbtn.Click += lbtnFile_Click;
				grbFile.Controls.Add(lbtn);
			}
			grbFile.Size = new Size(intWidth, 2 * grbFile.Area_Contents.Location.Y + p.Y);
		}

		/// <summary>
		/// Load, Save and SaveAs are this form's private methods below.
		/// </summary>
		private void lbtnFile_Click(object sender, EventArgs e)
		{
			classLabelButton lbtn = (classLabelButton)sender;
			enuFileList eFile = (enuFileList)lbtn.Tag;
			switch (eFile)
			{
				case enuFileList.Load: Load(); break;
				case enuFileList.Save: Save(); break;
				case enuFileList.SaveAs: SaveAs(); break;

			}
		}
		/// <summary>
		/// Laid out like the Swap group, with each button's Tag holding its enuCleanList value.
		/// </summary>
		private void buildGrbClean()
		{
			this.Controls.Add(grbClean);
			grbClean.Text = "Clean";
			grbClean.Tag = new classGroupBoxTag(enuGrbList.Clean);
			grbClean.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbClean.Click += grb_click;
			Point p = grbClean.Area_Contents.Location;

			int intWidth = 0;
			for (int i = 0; i < ((int)enuCleanList._num); i++)
			{
				enuCleanList eClean = (enuCleanList)i;
				classLabelButton lbtn = new classLabelButton();
				lbtn.AutoSize = true;
				lbtn.Text = eClean.ToString();
				lbtn.Tag = eClean;
				lbtn.Forecolor_Highlight = lbtn.Backcolor_Idle = grbClean.BackColor;
				lbtn.Backcolor_Highlight = lbtn.Forecolor_Idle = grbClean.ForeColor;
				lbtn.Location = p;
				if (intWidth < lbtn.Left + lbtn.Width) intWidth = lbtn.Left + lbtn.Width;
				p.Y += 15;
				lbtn.Click += lbtnClean_Click;
				grbClean.Controls.Add(lbtn);
			}
			grbClean.Size = new Size(intWidth, 2 * grbClean.Area_Contents.Location.Y + p.Y);
		}

		/// <summary>
		/// Each choice records eCleanerType for later Get Next results and reformats both panes,
		/// including txtRight when it is hidden.
		/// </summary>
		private void lbtnClean_Click(object sender, EventArgs e)
		{
			classLabelButton lbtn = (classLabelButton)sender;
			enuCleanList eClean = (enuCleanList)lbtn.Tag;
			switch (eClean)
			{
				case enuCleanList.Clean: eCleanerType = enuCleanerType.NoIndent; txtLeft.Text = HtmlCleaner(txtLeft.Text, ""); txtRight.Text = HtmlCleaner(txtRight.Text, ""); break;
				case enuCleanList.Clean_Indent: eCleanerType = enuCleanerType.Indent; txtLeft.Text = HtmlCleaner(txtLeft.Text, "  "); txtRight.Text = HtmlCleaner(txtRight.Text, "  "); break;
				case enuCleanList.Concat: eCleanerType = enuCleanerType.Concat; txtLeft.Text = HTMLConcat(txtLeft.Text); txtRight.Text = HTMLConcat(txtRight.Text); break;

			}
		}

		#region HTML Tags Controls
		/// <summary>
		/// The radio buttons form a row at (5, 5) in the panel. Checking the first one fires
		/// Rdb_CheckedChanged, which makes option 0 the current choice.
		/// </summary>
		private void buildGrbGetNext()
		{
			this.Controls.Add(grbGetNext);

			grbGetNext.Text = "Get Next";
			grbGetNext.Tag = new classGroupBoxTag(enuGrbList.GetNext);
			grbGetNext.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbGetNext.Click += grb_click;
			//add a radio button for each option
			Point p = new Point(5, 5);
			for (int i = 0; i < ((int)enuHTMLTagsControlOptions._num); i++)
			{
				RadioButton rdb = new RadioButton();
				rdb.AutoSize = true;
				enuHTMLTagsControlOptions e = (enuHTMLTagsControlOptions)i;
				rdb.Tag = e;
				rdb.Text = e.ToString();
				pnlGetNextToggles.Controls.Add(rdb);
				rdb.Location = p;
				p.X += rdb.Width;
				rdb.CheckedChanged += Rdb_CheckedChanged;
				rdbGetNextToggles[i] = rdb;
			}
			rdbGetNextToggles[0].Checked = true;//set initial state
			grbGetNext.Controls.Add(pnlGetNextToggles);
		}

		/// <summary>
		/// Writes the backing field directly, not the property, so the handler does not set Checked
		/// again.
		/// </summary>
		private void Rdb_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rdb = (RadioButton)sender;
			_eHTMLTagsControlOptions = (enuHTMLTagsControlOptions)rdb.Tag;
		}
		/// <summary>
		/// _num means no option is chosen yet.
		/// </summary>
		private enuHTMLTagsControlOptions _eHTMLTagsControlOptions = enuHTMLTagsControlOptions._num;
		private enuHTMLTagsControlOptions eHTMLTagsControlOptions
		{
			get { return _eHTMLTagsControlOptions; }
			set
			{
				if (_eHTMLTagsControlOptions != value)//prevent infinite recursion
				{
					_eHTMLTagsControlOptions = value;
					rdbGetNextToggles[(int)_eHTMLTagsControlOptions].Checked = true;
				}
			}
		}

		/// <summary>
		/// The _num guard avoids indexing past the array, which has exactly _num entries.
		/// </summary>
		private bool Toggles_GetNext(enuHTMLTagsControlOptions eToggle)
		{
			return eToggle == enuHTMLTagsControlOptions._num ? false : rdbGetNextToggles[(int)eToggle].Checked;
		}



		/// <summary>
		/// Tag-button clicks act according to where the list sits. In Get Next it finds the element
		/// text from the caret onward and applies the chosen radio option. In Search it fills the
		/// search box with the opening tag and runs a search.
		/// </summary>
		private void cMBP_HTMLTagList_Click(object sender, EventArgs e)
		{
			classMultiButtonPic cMBP = (classMultiButtonPic)sender;
			classMultiButtonPic.classButton cUMB = cMBP.cButtonUnderMouse;
			if (cUMB != null)
			{

				enuHTMLTags eTag = (enuHTMLTags)cUMB.Tag;
				switch (eHTMLTagsLocation)
				{
					case enuHTMLTagsLocation.GetNext:
						// Only the object tag uses a complete "<object>" string. Every other tag
						// searches for "<name" without '>', so tags carrying attributes also
						// match.
						string strOpen = "<object>";
						string strClose = "</object>";
						switch (eTag)
						{
							case enuHTMLTags._object:
								break;
							default:
								strOpen = "<" + eTag.ToString().ToLower();
								strClose = "</" + eTag.ToString().ToLower() + ">";
								break;
						}
						// The search starts at the caret, so repeated clicks after moving the
						// caret find later elements.
						int intSearchIndex = txtLeft.Text.IndexOf(strOpen, txtLeft.SelectionStart >= 0 ? txtLeft.SelectionStart : 0);
						// Results go to txtRight in two-pane mode, otherwise back into txtLeft.
						RichTextBox txtTarget = bolToggles[(int)enuToggleList.OneOrTwo] ? txtRight : txtLeft;
						string str = StringLibrary.classStringLibrary.HTML_GetNext(txtLeft.Text, strOpen, strClose, intSearchIndex);
						// The returned text is located again from the caret. An empty result gives
						// -1, and the click then does nothing.
						int intIndexPaste = str.Length == 0 ? -1 : txtLeft.Text.IndexOf(str, txtLeft.SelectionStart);
						if (intIndexPaste >= 0)
						{
							switch (eHTMLTagsControlOptions)
							{
								case enuHTMLTagsControlOptions.Excise:
									// Replace removes every occurrence of the element text from
									// txtLeft, not just the one found. The caret then goes to
									// where the found copy started.
									switch (eCleanerType) { case enuCleanerType.Indent: txtTarget.Text = HtmlCleaner(txtLeft.Text.Replace(str, ""), "  "); break; case enuCleanerType.NoIndent: txtTarget.Text = HtmlCleaner(txtLeft.Text.Replace(str, ""), ""); break; case enuCleanerType.Concat: txtTarget.Text = HTMLConcat(txtLeft.Text.Replace(str, "")); break; }
									txtTarget.SelectionStart = intIndexPaste;
									txtTarget.Focus();
									if (bolToggles[(int)enuToggleList.AutoScroll])
										txtTarget.ScrollToCaret();
									break;
								case enuHTMLTagsControlOptions.ExciseLeadingText:
									// Keeps everything from the found element to the end of
									// txtLeft, dropping what came before it.
									switch (eCleanerType) { case enuCleanerType.Indent: txtTarget.Text = HtmlCleaner(txtLeft.Text.Substring(intIndexPaste), "  "); break; case enuCleanerType.NoIndent: txtTarget.Text = HtmlCleaner(txtLeft.Text.Substring(intIndexPaste), ""); break; case enuCleanerType.Concat: txtTarget.Text = HTMLConcat(txtLeft.Text.Substring(intIndexPaste)); break; }
									txtTarget.SelectionStart = 0;
									txtTarget.Focus();
									if (bolToggles[(int)enuToggleList.AutoScroll])
										txtTarget.ScrollToCaret();
									break;
								case enuHTMLTagsControlOptions.Keep:
									// Keeps only the element text itself.
									switch (eCleanerType) { case enuCleanerType.Indent: txtTarget.Text = HtmlCleaner(str, "  "); break; case enuCleanerType.NoIndent: txtTarget.Text = HtmlCleaner(str, ""); break; case enuCleanerType.Concat: txtTarget.Text = HTMLConcat(str); break; }
									txtTarget.SelectionStart = 0;
									txtTarget.Focus();
									if (bolToggles[(int)enuToggleList.AutoScroll])
										txtTarget.ScrollToCaret();
									break;
								case enuHTMLTagsControlOptions.SelectOnly:
									// Leaves all text unchanged and just selects the element in
									// txtLeft.
									txtLeft.SelectionStart = intIndexPaste;
									txtLeft.SelectionLength = str.Length;
									txtLeft.Focus();
									if (bolToggles[(int)enuToggleList.AutoScroll])
										txtLeft.ScrollToCaret();
									break;
							}
						}
						break;
					case enuHTMLTagsLocation.Search:
						// Underscores are removed here, so a value such as _object searches for
						// "<object".
						txtSearch.Text = "<" + eTag.ToString().ToLower().Replace("_", "");
						Search();
						search_Highlight();
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Laid out like the Swap group, with each button's Tag holding its enuRemoveList value.
		/// </summary>
		private void buildGrbRemove()
		{
			this.Controls.Add(grbRemove);
			grbRemove.Text = "Remove";
			grbRemove.Tag = new classGroupBoxTag(enuGrbList.Remove);
			grbRemove.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbRemove.Click += grb_click;
			Point p = grbRemove.Area_Contents.Location;

			int intWidth = 0;
			for (int i = 0; i < ((int)enuRemoveList._num); i++)
			{
				enuRemoveList eRemove = (enuRemoveList)i;
				classLabelButton lbtn = new classLabelButton();
				lbtn.AutoSize = true;
				lbtn.Text = eRemove.ToString();
				lbtn.Tag = eRemove;
				lbtn.Forecolor_Highlight = lbtn.Backcolor_Idle = grbRemove.BackColor;
				lbtn.Backcolor_Highlight = lbtn.Forecolor_Idle = grbRemove.ForeColor;
				lbtn.Location = p;
				if (intWidth < lbtn.Left + lbtn.Width) intWidth = lbtn.Left + lbtn.Width;
				p.Y += 15;
				lbtn.Click += lbtnRemove_Click;
				grbRemove.Controls.Add(lbtn);
			}
			grbRemove.Size = new Size(intWidth, 2 * grbRemove.Area_Contents.Location.Y + p.Y);
		}
		private void lbtnRemove_Click(object sender, EventArgs e)
		{
			classLabelButton lbtn = (classLabelButton)sender;
			enuRemoveList eRemove = (enuRemoveList)lbtn.Tag;
			// The source is txtRight only while it has focus. In two-pane mode the result always
			// goes to txtRight, while in one-pane mode txtLeft is both source and target.
			RichTextBox txtSource = txtRight.Focused ? txtRight : txtLeft;
			switch (eRemove)
			{
				case enuRemoveList.DoubleSpaces: if (bolToggles[(int)enuToggleList.OneOrTwo]) txtRight.Text = StringLibrary.classStringLibrary.replace(txtSource.Text, "  ", " "); else txtLeft.Text = StringLibrary.classStringLibrary.replace(txtLeft.Text, "  ", " "); break;
				case enuRemoveList.MarkUpLanguage: if (bolToggles[(int)enuToggleList.OneOrTwo]) txtRight.Text = removeMarkUpLanguage(txtSource.Text); else txtLeft.Text = removeMarkUpLanguage(txtLeft.Text); break;
				case enuRemoveList.Tab: if (bolToggles[(int)enuToggleList.OneOrTwo]) txtRight.Text = StringLibrary.classStringLibrary.replace(txtSource.Text, @"	", ""); else txtLeft.Text = StringLibrary.classStringLibrary.replace(txtLeft.Text, @"	", ""); break;
				case enuRemoveList.NewLine: if (bolToggles[(int)enuToggleList.OneOrTwo]) txtRight.Text = StringLibrary.classStringLibrary.replace(txtSource.Text, "\n", ""); else txtLeft.Text = StringLibrary.classStringLibrary.replace(txtLeft.Text, "\n", ""); break;
				case enuRemoveList.ReturnCarriage: if (bolToggles[(int)enuToggleList.OneOrTwo]) txtRight.Text = StringLibrary.classStringLibrary.replace(txtSource.Text, "\r", ""); else txtLeft.Text = StringLibrary.classStringLibrary.replace(txtLeft.Text, "\r", ""); break;
				case enuRemoveList.RcNl:
					if (bolToggles[(int)enuToggleList.OneOrTwo])
					{
						txtRight.Text = StringLibrary.classStringLibrary.replace(txtSource.Text, "\r", "");
						txtRight.Text = StringLibrary.classStringLibrary.replace(txtRight.Text, "\n", "");
					}
					else
					{
						txtLeft.Text = StringLibrary.classStringLibrary.replace(txtLeft.Text, "\r", "");
						txtLeft.Text = StringLibrary.classStringLibrary.replace(txtLeft.Text, "\n", "");
					}
					break;

			}
		}

		/// <summary>
		/// Removes everything from each '&lt;' through the next '&gt;'. Example:
		/// "x&lt;b&gt;y&lt;/b&gt;z" becomes "xyz". A stray '&gt;' before any '&lt;' drops all text
		/// up to it, and a final '&lt;' with no '&gt;' cuts the text there, so "&gt;a&lt;b" becomes
		/// "a". Every branch shortens the string, so the loop ends.
		/// </summary>
		private string removeMarkUpLanguage(string strHTML)
		{
			string strFront = "<";
			string strBack = ">";
			int intFront;
			do
			{
				intFront = strHTML.IndexOf(strFront);
				int intBack = strHTML.IndexOf(strBack);

				//paste cases
				//first found is front, delete between
				if (intBack > intFront && intFront >= 0)
				{
					strHTML = strHTML.Substring(0, intFront) + strHTML.Substring(intBack + 1);
				}
				//back is found first, discard up to first back
				else if (intBack >= 0 && intFront > intBack)
				{
					strHTML = strHTML.Substring(intBack + 1);
				}
				//we are left with possibly a front without back
				else if (intFront >= 0)
					strHTML = strHTML.Substring(0, intFront);

				intFront = strHTML.IndexOf(strFront);

			} while (intFront >= 0);
			return strHTML;
		}
		private string remove_NL(string strHTML)
		{
			while (strHTML.Contains("\n")) strHTML = strHTML.Replace("\n", "");
			return strHTML;
		}
		private string remove_CR(string strHTML)
		{
			while (strHTML.Contains("\r")) strHTML = strHTML.Replace("\r", "");
			return strHTML;
		}
		/// <summary>
		/// Laid out like the Swap group, with each button's Tag holding its enuToggleList value.
		/// </summary>
		private void buildGrbToggle()
		{
			this.Controls.Add(grbToggle);
			grbToggle.Text = "Toggle";
			grbToggle.Tag = new classGroupBoxTag(enuGrbList.Toggle);
			grbToggle.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbToggle.Click += grb_click;
			Point p = grbToggle.Area_Contents.Location;

			int intWidth = 0;
			for (int i = 0; i < ((int)enuToggleList._num); i++)
			{
				enuToggleList eToggle = (enuToggleList)i;
				classLabelButton lbtn = new classLabelButton();
				lbtn.AutoSize = true;
				lbtn.Text = eToggle.ToString();
				lbtn.Tag = eToggle;
				lbtn.Forecolor_Highlight = lbtn.Backcolor_Idle = grbToggle.BackColor;
				lbtn.Backcolor_Highlight = lbtn.Forecolor_Idle = grbToggle.ForeColor;
				lbtn.Location = p;
				if (intWidth < lbtn.Left + lbtn.Width) intWidth = lbtn.Left + lbtn.Width;
				p.Y += 15;
				lbtn.Click += lbtnToggle_Click;
				grbToggle.Controls.Add(lbtn);
			}
			grbToggle.Size = new Size(intWidth, 2 * grbToggle.Area_Contents.Location.Y + p.Y);
		}


		/// <summary>
		/// Flips the flag and redoes the layout, since OneOrTwo changes the pane widths and
		/// visibility.
		/// </summary>
		private void lbtnToggle_Click(object sender, EventArgs e)
		{
			classLabelButton lbtn = (classLabelButton)sender;
			enuToggleList eToggle = (enuToggleList)lbtn.Tag;
			bolToggles[(int)eToggle] = !bolToggles[(int)eToggle];
			placeObjects();
		}
		#endregion

		#region search controls
		/// <summary>
		/// grbSearch gets its compact size before buildHTMLTagsMultiButton runs, which reads
		/// grbSearch.Area_Contents.Width to size the tag list.
		/// </summary>
		private void buildSearchControls()
		{
			this.Controls.Add(grbSearch);
			grbSearch.Text = "Search:";
			grbSearch.Tag = new classGroupBoxTag(enuGrbList.Search);
			grbSearch.Size = new Size(391, 71);
			buildHTMLTagsMultiButton();

			grbSearch.DrawBorderStyle = groupBox.enuDrawBorder.Bottom_Right;
			grbSearch.Click += grb_click;


			grbSearch.Controls.Add(lblSearch); lblSearch.Width = 100;
			grbSearch.Controls.Add(lbtnSearch_Next); lbtnSearch_Next.Text = "→";
			grbSearch.Controls.Add(lbtnSearch_Previous); lbtnSearch_Previous.Text = "←";
			grbSearch.Controls.Add(lbtnSearch_HTMLTag); lbtnSearch_HTMLTag.Text = "Tags";
			grbSearch.Controls.Add(lbtnSearch_Go); lbtnSearch_Go.Text = "Go";


			lbtnSearch_Next.Font = lbtnSearch_Previous.Font = new Font("sans serif", 12);
			lbtnSearch_Next.AutoSize = lbtnSearch_Previous.AutoSize = lbtnSearch_HTMLTag.AutoSize = lbtnSearch_Go.AutoSize = true;
			lbtnSearch_Go.Forecolor_Highlight = lbtnSearch_Previous.Forecolor_Highlight = lbtnSearch_Next.Forecolor_Highlight = lbtnSearch_HTMLTag.Forecolor_Highlight = grbSearch.BackColor;
			lbtnSearch_Go.Backcolor_Highlight = lbtnSearch_Previous.Backcolor_Highlight = lbtnSearch_Next.Backcolor_Highlight = lbtnSearch_HTMLTag.Backcolor_Highlight = grbSearch.ForeColor;
			lbtnSearch_Go.Forecolor_Idle = lbtnSearch_Previous.Forecolor_Idle = lbtnSearch_Next.Forecolor_Idle = lbtnSearch_HTMLTag.Forecolor_Idle = grbSearch.ForeColor;
			lbtnSearch_Go.Backcolor_Idle = lbtnSearch_Previous.Backcolor_Idle = lbtnSearch_Next.Backcolor_Idle = lbtnSearch_HTMLTag.Backcolor_Idle = grbSearch.BackColor;




			grbSearch.Controls.Add(txtSearch);
			txtSearch.KeyDown += TxtSearch_KeyDown;
			// Go sits right of txtSearch, so the two together span 360 px.
			txtSearch.Width = 360 - lbtnSearch_Go.Width;
			grbSearch.Controls.Add(chbSearch_MatchCase);
			chbSearch_MatchCase.Text = "Match Case";
			chbSearch_MatchCase.CheckStateChanged += ChbSearch_MatchCase_CheckStateChanged;

			lbtnSearch_Next.Click += LbtnSearch_Next_Click;
			lbtnSearch_Previous.Click += LbtnSearch_Previous_Click;
			lbtnSearch_HTMLTag.Click += LbtnSearch_HTMLTag_Click;
			lbtnSearch_Go.Click += LbtnSearch_Go_Click;
		}

		private void LbtnSearch_Go_Click(object sender, EventArgs e)
		{
			Search();
			search_Highlight();
		}

		/// <summary>
		/// Creates buttons for enuHTMLTags values 0 to 109, each tagged with its enum value, then
		/// sizes the list by area. Example: with button widths summing to 3000 and a usable width
		/// intX of 381, 3000 × 14 / 381 gives 110 px of rows.
		/// </summary>
		private void buildHTMLTagsMultiButton()
		{
			grbGetNext.Controls.Add(cMBP_HTMLTagList);
			for (int i = 0; i < 110; i++)
			{
				enuHTMLTags eType = (enuHTMLTags)i;
				classMultiButtonPic.classButton cButton = new classMultiButtonPic.classButton(ref cMBP_HTMLTagList);
				cButton.AutoSize = true;
				cButton.Tag = eType;
				cButton.Text = eType.ToString();
				cButton.Backcolor_Idle = cButton.Forecolor_Highlight = cMBP_HTMLTagList.BackColor;
				cButton.Forecolor_Idle = cButton.Backcolor_Highlight = cMBP_HTMLTagList.ForeColor;
				cMBP_HTMLTagList.AddButton(ref cButton);
			}
			cMBP_HTMLTagList.Click += cMBP_HTMLTagList_Click;
			cMBP_HTMLTagList.Location = grbGetNext.Area_Contents.Location;


			//set size of cMapControl after adding cButtons
			int intWidth = 0; //first fills width then height via Formation
			int intHeight = 14;
			for (int i = 0; i < cMBP_HTMLTagList.cMap.lstElements.Count; i++)
			{
				intWidth += cMBP_HTMLTagList.cMap.lstElements[i].rec.Width;
			}
			double dWork = intWidth * intHeight; //get total elements space (w*h)
			int intX = grbSearch.Area_Contents.Width - 10;
			int intY = (int)(dWork / intX); //divide by width to get required height...

			// Adding one extra row of 14 covers a partly filled last row, so 110 becomes 124.
			cMBP_HTMLTagList.Size = new Size(intX, intY + intHeight);//b/c we are contiguous... (our overall height has to include the height of partial row.)
			cMBP_HTMLTagList.BorderSize = 0;
			cMBP_HTMLTagList.Formation = classMultiButtonPic.enuButtonFormation.contiguous;
			pnlGetNextToggles.Height = rdbGetNextToggles[0].Bottom + 5;
			// Get Next grows to fit the list, the toggle panel and twice the title height on each
			// axis.
			grbGetNext.Size = new Size(cMBP_HTMLTagList.Width + 2 * grbGetNext.Area_Text.Height, cMBP_HTMLTagList.Height + 2 * grbGetNext.Area_Text.Height + pnlGetNextToggles.Height);
			pnlGetNextToggles.Width = grbGetNext.Area_Contents.Width - 10;
			pnlGetNextToggles.Location = grbGetNext.Area_Contents.Location;
			cMBP_HTMLTagList.Location = new Point(pnlGetNextToggles.Left, pnlGetNextToggles.Bottom);




		}

		/// <summary>
		/// Changing case sensitivity reruns the search at once.
		/// </summary>
		private void ChbSearch_MatchCase_CheckStateChanged(object sender, EventArgs e)
		{
			Search();
			search_Highlight();
		}



		#endregion

		/// <summary>
		/// Match start positions in txtLeft. It stays null until a search finds something and is
		/// cleared on every edit.
		/// </summary>
		private List<int> lstSearchIndices = null;
		/// <summary>
		/// Position within lstSearchIndices. It is reset to 0 by each new search.
		/// </summary>
		private int intSearchIndex = 0;

		/// <summary>
		/// Size of grbSearch for each enuHTMLTagsLocation value. Both entries are filled in
		/// initObjects.
		/// </summary>
		private Size[] szSearchControls = new Size[2];

		/// <summary>
		/// Shows a one-based position, for example "(2/5)" for the second of five matches, or
		/// "(--/--)" when there are none.
		/// </summary>
		private void Search_SetLabel()
		{
			Message("search result");
			if (lstSearchIndices == null || lstSearchIndices.Count == 0)
				lblSearch.Text = "(--/--)";
			else
				lblSearch.Text = "(" + (1 + intSearchIndex).ToString() + "/" + lstSearchIndices.Count.ToString() + ")";

		}
		private void LbtnSearch_Previous_Click(object sender, EventArgs e)
		{
			Search_Previous();
		}
		private void LbtnSearch_Next_Click(object sender, EventArgs e)
		{
			Search_Next();
		}

		/// <summary>
		/// Alternates between the two locations, since (0 + 1) % 2 = 1 and (1 + 1) % 2 = 0.
		/// </summary>
		private void LbtnSearch_HTMLTag_Click(object sender, EventArgs e)
		{
			eHTMLTagsLocation = (enuHTMLTagsLocation)(((int)eHTMLTagsLocation + 1) % 2);
		}

		/// <summary>
		/// KeyDown fires before the key's character reaches txtSearch.Text, so this search uses the
		/// text as it stood. Enter then runs the Go path, which searches again and highlights the
		/// match.
		/// </summary>
		private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
		{
			Search();
			txtSearch.Focus(); //Keep this, for sure

			//if the key is an enter... continue as if they clicked go
			switch (e.KeyCode)
			{
				case Keys.Return: txtLeft.Focus(); LbtnSearch_Go_Click(lbtnSearch_Go, new EventArgs()); break;
				default: break;
			}

		}

		/// <summary>
		/// Path used by Save and shown by the message timer. It stays empty until a load or save.
		/// </summary>
		private string strFilename = "";

		#region strFilename
		private string Filename
		{
			get { return strFilename; }
			set { strFilename = value; }
		}
		#endregion

		#region file controls
		/// <summary>
		/// Loads the chosen file into txtLeft and remembers its path. Cancelling changes nothing.
		/// </summary>
		private void Load()
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "html | *.html;*.htm;";
			ofd.Title = "load file";
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				txtLeft.Text = File.ReadAllText(ofd.FileName);
				strFilename = ofd.FileName;
				Message("file loaded:" + strFilename);
			}
			ofd.Dispose();
		}

		/// <summary>
		/// Cancelling the dialog saves nothing. Save(string) records the chosen path.
		/// </summary>
		private void SaveAs()
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "HTML|*.html;";
			sfd.Title = "Save file as";
			sfd.DefaultExt = "html";
			if (sfd.ShowDialog() == DialogResult.OK)
			{
				Save(sfd.FileName);
			}
		}
		/// <summary>
		/// Without a remembered path it asks for one first.
		/// </summary>
		private void Save()
		{
			if (strFilename.Length == 0)
				SaveAs();
			else
				Save(strFilename);
		}
		/// <summary>
		/// Writes only txtLeft's text and makes the path the current file name.
		/// </summary>
		private void Save(string strFile)
		{ //File.WriteAllText recreates it anyway, we do the dialogue separately
			File.WriteAllText(strFile, txtLeft.Text);
			strFilename = strFile;
			Message("file saved as:" + strFile);
		}
		#endregion

		/// <summary>
		/// Collects every match position, overlaps included. Case is ignored by lowering both
		/// strings unless Match Case is checked. Trace for "ab" in "abab": 0 is found, the next
		/// search from 1 finds 2, and the search from 3 returns -1, so the list is [0, 2]. The loop
		/// continues only while each find lies past the previous one.
		/// </summary>
		private void Search()
		{
			intSearchIndex = 0; //always start at beginning
			lstSearchIndices = null;//reset the list of positions
			string strSearch = chbSearch_MatchCase.Checked ? txtSearch.Text : txtSearch.Text.ToLower();
			string strLeft = chbSearch_MatchCase.Checked ? txtLeft.Text : txtLeft.Text.ToLower();
			int intIndex_Previous = -1;
			int intIndex_Found = strLeft.IndexOf(strSearch);
			while (intIndex_Found > intIndex_Previous)
			{
				if (lstSearchIndices == null) lstSearchIndices = new List<int>();
				lstSearchIndices.Add(intIndex_Found);
				intIndex_Previous = intIndex_Found;
				intIndex_Found = strLeft.IndexOf(strSearch, intIndex_Previous < strLeft.Length ? intIndex_Previous + 1 : 0);
			}

			Search_SetLabel();
		}
		/// <summary>
		/// highlight search result
		/// </summary>
		private void search_Highlight()
		{
			// Selects the current match with the search text's length, or clears the selection
			// when there is no match. Focus moves to txtLeft either way.
			txtLeft.Focus();
			if (lstSearchIndices != null && lstSearchIndices.Count > 0)
			{
				txtLeft.Select(lstSearchIndices[intSearchIndex], txtSearch.Text.Length);
				if (bolToggles[(int)enuToggleList.AutoScroll])
					txtLeft.ScrollToCaret();
			}
			else
			{
				txtLeft.Select(0, 0);
				if (bolToggles[(int)enuToggleList.AutoScroll])
					txtLeft.ScrollToCaret();
			}
		}
		/// <summary>
		/// Wraps to the first match. With 3 matches, moving from index 2 gives (2 + 1) % 3 = 0.
		/// </summary>
		private void Search_Next()
		{
			if (lstSearchIndices != null && lstSearchIndices.Count > 0)
			{
				intSearchIndex = (intSearchIndex + 1) % lstSearchIndices.Count;
				search_Highlight();
				Search_SetLabel();
			}
		}
		/// <summary>
		/// Adding Count before subtracting avoids a negative index. With 3 matches, moving back
		/// from index 0 gives (0 + 3 - 1) % 3 = 2.
		/// </summary>
		private void Search_Previous()
		{
			if (lstSearchIndices != null && lstSearchIndices.Count > 0)
			{
				intSearchIndex = (intSearchIndex + lstSearchIndices.Count - 1) % lstSearchIndices.Count;
				search_Highlight();
				Search_SetLabel();
			}
		}

		/// <summary>
		/// Any edit makes the stored positions stale, so they are dropped. Next and Previous do
		/// nothing until Search runs again.
		/// </summary>
		private void TxtLeft_TextChanged(object sender, EventArgs e)
		{
			lstSearchIndices = null;
			Search_SetLabel();
		}

		/// <summary>
		/// Replaces txtLeft only when the clipboard holds text.
		/// </summary>
		private void LbtnPaste_Click(object sender, EventArgs e)
		{
			if (Clipboard.ContainsText()) txtLeft.Text = Clipboard.GetText();
		}
		private void LbtnHtmlConcat_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Copies the whole text, replacing what the target pane held.
		/// </summary>
		private void LbtnMoveRightToLeft_Click(object sender, EventArgs e)
		{
			txtLeft.Text = txtRight.Text;
		}

		private void LbtnMoveLeftToRight_Click(object sender, EventArgs e)
		{
			txtRight.Text = txtLeft.Text;
		}

		/// <summary>
		/// Disposes the designer container when present, then lets Form dispose its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets an 800×450 client area, the icon and the title. placeObjects later derives every
		/// position from this size.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(formHTMLator));
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(800, 450);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "formHTMLator";
			this.Text = "HTML-ator";
			this.ResumeLayout(false);
		}
	}
}
