/*
 * Drives formHTMLator through its private fields and protected On... methods, reached by
 * reflection, so each test works the real controls as clicks and keys would. Open shows the form,
 * pumps messages, then fills the left pane. Most tests press a button found by its Text in a named
 * group box, then compare pane text. Raise pumps messages after every event, so focus, selection
 * and paint are handled before the next assertion. Tag buttons are clicked after moving the mouse
 * onto them, since Click only knows the button under the mouse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ObdeRen.classObdeRen;
using Xunit;

namespace HTML_ator.Tests
{
	// Drives the form's own controls as the program builds them. One class, so the tests run one
	// at a time on the one display.
	public class formHTMLatorTests
	{
		/// <summary>
		/// Only non-public fields are found; a wrong name yields null, and GetValue then throws
		/// NullReferenceException.
		/// </summary>
		static T Get<T>(object o, string strName)
		{
			return (T)o.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}
		/// <summary>
		/// The overload is picked by the runtime types of args, so every argument must be non-null
		/// and of the exact parameter type.
		/// </summary>
		static object Call(object o, string strName, params object[] args)
		{
			return o.GetType().GetMethod(strName, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
		}
		/// <summary>
		/// Calling the protected On... method runs the handlers attached to that event, and the
		/// exact EventArgs type selects the overload.
		/// </summary>
		static void Raise(Control c, string strOn, EventArgs e)
		{
			c.GetType().GetMethod(strOn, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
			Application.DoEvents();
		}
		static void Click(Control c)
		{
			Raise(c, "OnClick", EventArgs.Empty);
		}
		static void ClickButton(formHTMLator form, string strBox, string strButton)
		{
			Click(Get<groupBox>(form, strBox).Controls.Cast<Control>().First(c => c.Text == strButton));
		}
		static string Text(formHTMLator form, string strPane)
		{
			return Get<RichTextBox>(form, strPane).Text.Replace("\r", "");
		}
		static void ClickTag(formHTMLator form, string strTag)
		{
			classMultiButtonPic cMBP = Get<classMultiButtonPic>(form, "cMBP_HTMLTagList");
			Rectangle rec = cMBP.cMap.lstElements.First(b => b.Text == strTag).rec;
			// A point just inside the button makes OnMouseMove record it as cButtonUnderMouse,
			// which the following Click reads.
			Raise(cMBP, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, rec.X + 1, rec.Y + 1, 0));
			Click(cMBP);
		}
		static void GetNext(formHTMLator form, enuHTMLTagsControlOptions eOption, string strTag)
		{
			Get<RadioButton[]>(form, "rdbGetNextToggles")[(int)eOption].Checked = true;
			ClickTag(form, strTag);
		}
		static formHTMLator Open(string strLeft)
		{
			formHTMLator form = new formHTMLator();
			form.Show();
			Application.DoEvents();
			// The pane is filled only after Show and DoEvents have run.
			Get<RichTextBox>(form, "txtLeft").Text = strLeft;
			return form;
		}

		[Fact]
		public void Starts_WithSevenBoxesAndTheTagButtons()
		{
			// The form is never shown, so the constructor alone must build the boxes and the tag
			// buttons.
			using (formHTMLator form = new formHTMLator())
			{
				Assert.Equal(new[] { "Search:", "Get Next", "Remove", "Swap", "Clean", "Toggle", "File" }, Get<List<groupBox>>(form, "lstGrb").Select(g => g.Text));
				Assert.Equal(110, Get<classMultiButtonPic>(form, "cMBP_HTMLTagList").cMap.lstElements.Count);
			}
		}

		[Fact]
		public void Clean_ReformatsThePanesAndRemembersTheStyle()
		{
			using (formHTMLator form = Open("<a><b>x</b></a>"))
			{
				ClickButton(form, "grbClean", "Clean_Indent");
				// Each tag and each text gets its own line after a leading break. <a> is indented
				// two spaces, and <b>, x and </b> four, so text shares its tag's depth.
				Assert.Equal("\n  <a>\n    <b>\n    x\n    </b>\n  </a>", Text(form, "txtLeft"));
				Assert.Equal(enuCleanerType.Indent, form.eCleanerType);
				ClickButton(form, "grbClean", "Concat");
				Assert.Equal("<a><b>x</b></a>", Text(form, "txtLeft"));
				Assert.Equal(enuCleanerType.Concat, form.eCleanerType);
			}
		}

		[Fact]
		public void Cleaner_WithoutIndentDropsOldLayoutAndConcatKeepsReturns()
		{
			using (formHTMLator form = new formHTMLator())
			{
				// Old breaks, indent and the tab are dropped, and each tag or text starts on a new
				// \r\n line. With "" as the second argument, nothing is indented.
				Assert.Equal("\r\n<a>\r\n<b>\r\nx\r\n</b>\r\n</a>", Call(form, "HtmlCleaner", "<a>\r\n  <b>x</b>\t</a>", ""));
				// Only the \n and the spaces after it are removed; the \r stays.
				Assert.Equal("<a>\r<b>", Call(form, "HTMLConcat", "<a>\r\n   <b>"));
				// Runs on a pool thread with a five second limit, so a cleaner looping on the
				// unclosed "<b" fails the test instead of hanging it.
				Task<object> tskOpenTag = Task.Run(() => Call(form, "HtmlCleaner", "x<p>a<b", ""));
				Assert.True(tskOpenTag.Wait(5000));
				Assert.Equal("\r\nx\r\n<p>\r\na\r\n<b", tskOpenTag.Result);
			}
		}

		[Fact]
		public void RemoveMarkUpLanguage_HandlesUnmatchedBrackets()
		{
			using (formHTMLator form = new formHTMLator())
			{
				Assert.Equal("ac", Call(form, "removeMarkUpLanguage", "a<b>c"));
				// In x>y<z the stray brackets cut away x and z, leaving y. With no < anywhere, as
				// in a>b, the lone > stays as text.
				Assert.Equal("y", Call(form, "removeMarkUpLanguage", "x>y<z"));
				Assert.Equal("a>b", Call(form, "removeMarkUpLanguage", "a>b"));
			}
		}

		[Fact]
		public void Remove_ChangesTheLeftPaneOrTheFocusedPaneIntoTheRight()
		{
			using (formHTMLator form = Open("a    b\tc\r\nd"))
			{
				// With one pane, each button edits the left pane in place: a    b\tc\r\nd becomes
				// a b\tc\r\nd, then a bc\r\nd, then a bcd.
				ClickButton(form, "grbRemove", "DoubleSpaces");
				ClickButton(form, "grbRemove", "Tab");
				ClickButton(form, "grbRemove", "RcNl");
				Assert.Equal("a bcd", Text(form, "txtLeft"));
				// From here two panes are shown, and Remove writes the focused pane's result into
				// the right pane.
				ClickButton(form, "grbToggle", "OneOrTwo");
				RichTextBox txtRight = Get<RichTextBox>(form, "txtRight");
				txtRight.Text = "<p>x</p>";
				txtRight.Focus();
				Application.DoEvents();
				ClickButton(form, "grbRemove", "MarkUpLanguage");
				Assert.Equal("x", Text(form, "txtRight"));
				Get<RichTextBox>(form, "txtLeft").Focus();
				Application.DoEvents();
				ClickButton(form, "grbRemove", "NewLine");
				// The left pane is focused and has no newline left, so its text is copied
				// unchanged to the right and the left keeps it.
				Assert.Equal("a bcd", Text(form, "txtRight"));
				Assert.Equal("a bcd", Text(form, "txtLeft"));
			}
		}

		[Fact]
		public void Swap_FollowsTheRemoveRule()
		{
			using (formHTMLator form = Open(@"\u003cp\u003eHi"))
			{
				ClickButton(form, "grbSwap", "UnicodeToString");
				Assert.Equal("<p>Hi", Text(form, "txtLeft"));
				ClickButton(form, "grbToggle", "OneOrTwo");
				Get<RichTextBox>(form, "txtLeft").Text = @"\u0041";
				ClickButton(form, "grbSwap", "UnicodeToString");
				// With one pane the escapes were replaced in place. With two, the result goes
				// right and the left keeps its escape.
				Assert.Equal("A", Text(form, "txtRight"));
				Assert.Equal(@"\u0041", Text(form, "txtLeft"));
			}
		}

		[Fact]
		public void Toggle_ShowsTheRightPaneAndSwitchesAutoScroll()
		{
			using (formHTMLator form = Open(""))
			{
				RichTextBox txtLeft = Get<RichTextBox>(form, "txtLeft"), txtRight = Get<RichTextBox>(form, "txtRight");
				ClickButton(form, "grbToggle", "OneOrTwo");
				Assert.True(txtRight.Visible);
				// The two panes sit side by side with equal widths.
				Assert.Equal(txtLeft.Right, txtRight.Left);
				Assert.Equal(txtLeft.Width, txtRight.Width);
				ClickButton(form, "grbToggle", "OneOrTwo");
				Assert.False(txtRight.Visible);
				// Back to one pane, the left fills the form width less 25 pixels.
				Assert.Equal(form.Width - 25, txtLeft.Width);
				ClickButton(form, "grbToggle", "AutoScroll");
				Assert.True(Get<bool[]>(form, "bolToggles")[(int)enuToggleList.AutoScroll]);
			}
		}

		[Fact]
		public void PasteAndMove_CopyBetweenClipboardAndPanes()
		{
			using (formHTMLator form = Open(""))
			{
				Clipboard.SetText("<p>pasted</p>");
				Click(Get<classLabelButton>(form, "lbtnPaste"));
				Assert.Equal("<p>pasted</p>", Text(form, "txtLeft"));
				Click(Get<classLabelButton>(form, "lbtnMoveLeftToRight"));
				Assert.Equal("<p>pasted</p>", Text(form, "txtRight"));
				Get<RichTextBox>(form, "txtRight").Text = "right";
				Click(Get<classLabelButton>(form, "lbtnMoveRightToLeft"));
				Assert.Equal("right", Text(form, "txtLeft"));
			}
		}

		[Fact]
		public void CursorIndex_MovesTheCaretAndFollowsEitherPane()
		{
			using (formHTMLator form = Open("abcdef"))
			{
				RichTextBox txtLeft = Get<RichTextBox>(form, "txtLeft"), txtRight = Get<RichTextBox>(form, "txtRight");
				classLabelButton lbtnCursorIndex = Get<classLabelButton>(form, "lbtnCursorIndex");
				TextBox txtCursorIndex = Get<TextBox>(form, "txtCursorIndex");
				Click(lbtnCursorIndex);
				Assert.True(txtCursorIndex.Visible);
				Assert.Equal(txtLeft.SelectionStart.ToString(), txtCursorIndex.Text);
				KeyEventArgs eLetter = new KeyEventArgs(Keys.A);
				Raise(txtCursorIndex, "OnKeyDown", eLetter);
				// SuppressKeyPress swallows letters while digits pass through.
				Assert.True(eLetter.SuppressKeyPress);
				KeyEventArgs eDigit = new KeyEventArgs(Keys.D4);
				Raise(txtCursorIndex, "OnKeyDown", eDigit);
				Assert.False(eDigit.SuppressKeyPress);
				txtCursorIndex.Text = "4";
				Raise(txtCursorIndex, "OnKeyDown", new KeyEventArgs(Keys.Return));
				// Return moves the left caret to the typed index and hides the box.
				Assert.Equal(4, txtLeft.SelectionStart);
				Assert.False(txtCursorIndex.Visible);
				ClickButton(form, "grbToggle", "OneOrTwo");
				txtRight.Text = "xyz";
				txtRight.Focus();
				Application.DoEvents();
				// DoEvents after the focus change and after the caret move lets the label catch
				// the right pane's selection.
				txtRight.SelectionStart = 2;
				Application.DoEvents();
				Assert.Equal("2", lbtnCursorIndex.Text);
			}
		}
		[Fact]
		public void GetNext_KeepExciseLeadingTextAndSelectOnly()
		{
			using (formHTMLator form = Open("<br><div>a<div>b</div></div><b>x</b>"))
			{
				RichTextBox txtLeft = Get<RichTextBox>(form, "txtLeft");
				// The leading <br> is not taken for a b tag, so the whole <b>x</b> is selected.
				GetNext(form, enuHTMLTagsControlOptions.SelectOnly, "b");
				Assert.Equal("<b>x</b>", txtLeft.SelectedText);
				// The caret goes back to 0 so the next searches start at the beginning.
				txtLeft.Select(0, 0);
				ClickButton(form, "grbToggle", "OneOrTwo");
				GetNext(form, enuHTMLTagsControlOptions.Keep, "div");
				// Keep copies the outer div, nested div included, into the right pane, one tag or
				// text per line.
				Assert.Equal("\n<div>\na\n<div>\nb\n</div>\n</div>", Text(form, "txtRight"));
				GetNext(form, enuHTMLTagsControlOptions.Excise, "div");
				// Excise removes the whole outer div, and the right pane gets what is left.
				Assert.Equal("\n<br>\n<b>\nx\n</b>", Text(form, "txtRight"));
				GetNext(form, enuHTMLTagsControlOptions.ExciseLeadingText, "b");
				// Everything before the first real <b> is dropped.
				Assert.Equal("\n<b>\nx\n</b>", Text(form, "txtRight"));
				ClickButton(form, "grbToggle", "OneOrTwo");
				GetNext(form, enuHTMLTagsControlOptions.Keep, "b");
				// With one pane, the result replaces the left pane instead.
				Assert.Equal("\n<b>\nx\n</b>", Text(form, "txtLeft"));
			}
		}

		[Fact]
		public void GetNext_LeavesThePanesWhenTheTagIsAbsentAndLooksFromTheLeftCaret()
		{
			using (formHTMLator form = Open("<p>1</p><p>2</p>"))
			{
				RichTextBox txtLeft = Get<RichTextBox>(form, "txtLeft"), txtRight = Get<RichTextBox>(form, "txtRight");
				GetNext(form, enuHTMLTagsControlOptions.Keep, "span");
				GetNext(form, enuHTMLTagsControlOptions.Excise, "span");
				Assert.Equal("<p>1</p><p>2</p>", Text(form, "txtLeft"));
				ClickButton(form, "grbToggle", "OneOrTwo");
				txtRight.Text = new string('x', 40);
				txtRight.SelectionStart = 40;
				txtLeft.SelectionStart = 8;
				// The search starts at left caret 8, which is the second <p>. That element is cut,
				// leaving <p>1</p>.
				GetNext(form, enuHTMLTagsControlOptions.Excise, "p");
				Assert.Equal("\n<p>\n1\n</p>", Text(form, "txtRight"));
				// The right caret lands at 8, where the cut was, not at the old 40.
				Assert.Equal(8, txtRight.SelectionStart);
			}
		}

		[Fact]
		public void Search_StepsThroughOverlappingMatchesAndWraps()
		{
			using (formHTMLator form = Open("aaaA"))
			{
				RichTextBox txtLeft = Get<RichTextBox>(form, "txtLeft");
				TextBox txtSearch = Get<TextBox>(form, "txtSearch");
				Label lblSearch = Get<Label>(form, "lblSearch");
				txtSearch.Text = "aa";
				Raise(txtSearch, "OnKeyDown", new KeyEventArgs(Keys.Return));
				// Case is ignored and matches may overlap: aa is found at 0, 1 and 2 in aaaA.
				Assert.Equal("(1/3)", lblSearch.Text);
				Assert.Equal(0, txtLeft.SelectionStart);
				Click(Get<classLabelButton>(form, "lbtnSearch_Previous"));
				// Previous from the first match wraps to the last, at index 2.
				Assert.Equal("(3/3)", lblSearch.Text);
				Assert.Equal(2, txtLeft.SelectionStart);
				Click(Get<classLabelButton>(form, "lbtnSearch_Next"));
				Assert.Equal("(1/3)", lblSearch.Text);
				Click(Get<CheckBox>(form, "chbSearch_MatchCase"));
				// Match case drops the match at 2, which covers the capital A.
				Assert.Equal("(1/2)", lblSearch.Text);
				txtSearch.Text = "b";
				Click(Get<classLabelButton>(form, "lbtnSearch_Go"));
				Assert.Equal("(--/--)", lblSearch.Text);
			}
		}

		[Fact]
		public void SearchTags_MovesTheTagListAndSearchesForTheTag()
		{
			using (formHTMLator form = Open("<p>x</p><pre>y</pre>"))
			{
				groupBox grbSearch = Get<groupBox>(form, "grbSearch"), grbGetNext = Get<groupBox>(form, "grbGetNext");
				classMultiButtonPic cMBP = Get<classMultiButtonPic>(form, "cMBP_HTMLTagList");
				Click(grbSearch);
				Click(Get<classLabelButton>(form, "lbtnSearch_HTMLTag"));
				Assert.Same(grbSearch, cMBP.Parent);
				ClickTag(form, "p");
				// A tag button searches for its opening, here <p. This also matches <pre, so there
				// are two hits.
				Assert.Equal("<p", Get<TextBox>(form, "txtSearch").Text);
				Assert.Equal("(1/2)", Get<Label>(form, "lblSearch").Text);
				Click(grbSearch);
				// Closing the search box returns the tag list to grbGetNext.
				Assert.Same(grbGetNext, cMBP.Parent);
			}
		}

		[Fact]
		public void Save_WritesTheLeftPaneToItsFile()
		{
			string strFile = Path.GetTempFileName();
			using (formHTMLator form = Open("<p>saved</p>"))
			{
				typeof(formHTMLator).GetField("strFilename", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, strFile);
				ClickButton(form, "grbFile", "Save");
				Assert.Equal("<p>saved</p>", File.ReadAllText(strFile));
				Assert.Equal("file saved as:" + strFile, form.Text);
			}
			// The file is deleted after the using block, once the form is disposed.
			File.Delete(strFile);
		}

		[Fact]
		public void GroupBox_OpensInFrontAndReturnsToItsSlot()
		{
			using (formHTMLator form = Open(""))
			{
				form.Width += 10;
				groupBox grbRemove = Get<groupBox>(form, "grbRemove");
				// A higher child index is further back, so the closed box sits behind the left
				// pane.
				int intSlot = form.Controls.GetChildIndex(grbRemove);
				Assert.True(intSlot > form.Controls.GetChildIndex(Get<RichTextBox>(form, "txtLeft")));
				Click(grbRemove);
				Assert.Equal(0, form.Controls.GetChildIndex(grbRemove));
				Click(grbRemove);
				// Closing puts the box back at the index it had.
				Assert.Equal(intSlot, form.Controls.GetChildIndex(grbRemove));
			}
		}
	}
}
