using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HTML_ator;
using ObdeRen.classObdeRen;
using Xunit;

namespace HTML_ator.Tests
{
	// Drives the form's own controls as the program builds them. One class, so the tests run one
	// at a time on the one display.
	public class formHTMLatorTests
	{
		static T Get<T>(object o, string strName)
		{
			return (T)o.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}
		static object Call(object o, string strName, params object[] args)
		{
			return o.GetType().GetMethod(strName, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
		}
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
		static formHTMLator Open(string strLeft)
		{
			formHTMLator form = new formHTMLator();
			form.Show();
			Application.DoEvents();
			Get<RichTextBox>(form, "txtLeft").Text = strLeft;
			return form;
		}

		[Fact]
		public void Starts_WithSevenBoxesAndTheTagButtons()
		{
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
				Assert.Equal("\n  <a>\n    <b>\n    x\n    </b>\n  </a>", Text(form, "txtLeft"));
				Assert.Equal(enuCleanerType.Indent, form.eCleanerType);
				ClickButton(form, "grbClean", "Concat");
				Assert.Equal("<a><b>x</b></a>", Text(form, "txtLeft"));
				Assert.Equal(enuCleanerType.Concat, form.eCleanerType);
			}
		}

		[Fact]
		public void Cleaner_IndentsNestedTagsAndConcatJoinsLines()
		{
			using (formHTMLator form = new formHTMLator())
			{
				Assert.Equal("\r\n  <a>\r\n    <b>\r\n    x\r\n    </b>\r\n  </a>", Call(form, "HtmlCleaner", "<a><b>x</b></a>", "  "));
				Assert.Equal("\r\n<a>\r\n<b>\r\nx\r\n</b>\r\n</a>", Call(form, "HtmlCleaner", "<a>\r\n  <b>x</b>\t</a>", ""));
				Assert.Equal("<a>\r<b>", Call(form, "HTMLConcat", "<a>\r\n   <b>"));
			}
		}

		[Fact]
		public void RemoveMarkUpLanguage_HandlesUnmatchedBrackets()
		{
			using (formHTMLator form = new formHTMLator())
			{
				Assert.Equal("ac", Call(form, "removeMarkUpLanguage", "a<b>c"));
				Assert.Equal("y", Call(form, "removeMarkUpLanguage", "x>y<z"));
				Assert.Equal("a>b", Call(form, "removeMarkUpLanguage", "a>b"));
			}
		}

		[Fact]
		public void Remove_ChangesTheLeftPaneOrTheFocusedPaneIntoTheRight()
		{
			using (formHTMLator form = Open("a    b\tc\r\nd"))
			{
				ClickButton(form, "grbRemove", "DoubleSpaces");
				ClickButton(form, "grbRemove", "Tab");
				ClickButton(form, "grbRemove", "RcNl");
				Assert.Equal("a bcd", Text(form, "txtLeft"));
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
				Assert.Equal(txtLeft.Right, txtRight.Left);
				Assert.Equal(txtLeft.Width, txtRight.Width);
				ClickButton(form, "grbToggle", "OneOrTwo");
				Assert.False(txtRight.Visible);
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
				Assert.True(eLetter.SuppressKeyPress);
				KeyEventArgs eDigit = new KeyEventArgs(Keys.D4);
				Raise(txtCursorIndex, "OnKeyDown", eDigit);
				Assert.False(eDigit.SuppressKeyPress);
				txtCursorIndex.Text = "4";
				Raise(txtCursorIndex, "OnKeyDown", new KeyEventArgs(Keys.Return));
				Assert.Equal(4, txtLeft.SelectionStart);
				Assert.False(txtCursorIndex.Visible);
				ClickButton(form, "grbToggle", "OneOrTwo");
				txtRight.Text = "xyz";
				txtRight.Focus();
				Application.DoEvents();
				txtRight.SelectionStart = 2;
				Application.DoEvents();
				Assert.Equal("2", lbtnCursorIndex.Text);
			}
		}
	}
}
