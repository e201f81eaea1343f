// Stand-in for the author's ObdeRen control library, which can't be had: only the members that
// formHTMLator calls, written from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObdeRen.classObdeRen
{
	/// <summary>
	/// A box whose title sits in its bottom right corner, with a border along the bottom and
	/// right edges. A click anywhere on it raises Click.
	/// </summary>
	public class groupBox : Control
	{
		public enum enuDrawBorder
		{
			Bottom_Right,
		}
		public enuDrawBorder DrawBorderStyle = enuDrawBorder.Bottom_Right;

		public groupBox()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// The title, one text line high, in the bottom right corner.
		/// </summary>
		public Rectangle Area_Text
		{
			get
			{
				Size sz = TextRenderer.MeasureText(Text, Font);
				return new Rectangle(Width - sz.Width - 1, Height - sz.Height - 1, sz.Width, sz.Height);
			}
		}

		/// <summary>
		/// The room for child controls above the title, half a text line in from the edges.
		/// </summary>
		public Rectangle Area_Contents
		{
			get
			{
				Rectangle recText = Area_Text;
				return Rectangle.FromLTRB(recText.Height / 2, recText.Height / 2, Width - recText.Height / 2, recText.Top);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, Text, Font, Area_Text, ForeColor);
			using (Pen pen = new Pen(ForeColor))
				e.Graphics.DrawLines(pen, new Point[] { new Point(0, Height - 1), new Point(Width - 1, Height - 1), new Point(Width - 1, 0) });
		}
	}

	/// <summary>
	/// A label that shows its highlight colours while the mouse is over it.
	/// </summary>
	public class classLabelButton : Label
	{
		private Color _Forecolor_Idle = Color.Empty;
		private Color _Backcolor_Idle = Color.Empty;
		public Color Forecolor_Highlight = Color.Empty;
		public Color Backcolor_Highlight = Color.Empty;
		public EventHandler eventHandler_Click = null;

		public Color Forecolor_Idle
		{
			get { return _Forecolor_Idle; }
			set { _Forecolor_Idle = ForeColor = value; }
		}
		public Color Backcolor_Idle
		{
			get { return _Backcolor_Idle; }
			set { _Backcolor_Idle = BackColor = value; }
		}

		// Mono sizes an AutoSize label only once it has a parent, but the form reads the width
		// before it adds the label, as .NET allows.
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (AutoSize) Size = PreferredSize;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (!Forecolor_Highlight.IsEmpty) ForeColor = Forecolor_Highlight;
			if (!Backcolor_Highlight.IsEmpty) BackColor = Backcolor_Highlight;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			ForeColor = _Forecolor_Idle;
			BackColor = _Backcolor_Idle;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (eventHandler_Click != null) eventHandler_Click(this, e);
		}
	}

	/// <summary>
	/// A picture box that draws many text buttons; cButtonUnderMouse tells which one the mouse is
	/// over, so a Click handler knows which was clicked.
	/// </summary>
	public class classMultiButtonPic : PictureBox
	{
		public enum enuButtonFormation
		{
			contiguous,
		}

		public class classButton
		{
			public bool AutoSize = false;
			public object Tag = null;
			public string Text = "";
			public Color Backcolor_Idle, Forecolor_Idle, Backcolor_Highlight, Forecolor_Highlight;
			public Rectangle rec;

			// The owner is handed in by the caller; AddButton does the rest.
			public classButton(ref classMultiButtonPic cOwner)
			{
			}
		}

		public class classMap
		{
			public List<classButton> lstElements = new List<classButton>();
		}

		public classMap cMap = new classMap();
		public int BorderSize = 0;
		public classButton cButtonUnderMouse = null;

		private enuButtonFormation _Formation = enuButtonFormation.contiguous;
		/// <summary>
		/// Contiguous lays the buttons out in rows, left to right, wrapping at the width inside
		/// BorderSize, and makes room for the last row.
		/// </summary>
		public enuButtonFormation Formation
		{
			get { return _Formation; }
			set
			{
				_Formation = value;
				Point p = new Point(BorderSize, BorderSize);
				foreach (classButton cButton in cMap.lstElements)
				{
					if (p.X > BorderSize && p.X + cButton.rec.Width > Width - BorderSize) p = new Point(BorderSize, p.Y + cButton.rec.Height);
					cButton.rec.Location = p;
					p.X += cButton.rec.Width;
				}
				// The caller's height is an estimate: grow it when the last row falls below it.
				if (cMap.lstElements.Count > 0) Height = Math.Max(Height, p.Y + cMap.lstElements.Last().rec.Height + BorderSize);
				Invalidate();
			}
		}

		/// <summary>
		/// With AutoSize, the button is sized to its Text, with room for a gap, and 14 pixels high.
		/// </summary>
		public void AddButton(ref classButton cButton)
		{
			if (cButton.AutoSize) cButton.rec.Size = new Size(TextRenderer.MeasureText(cButton.Text, Font, Size.Empty, TextFormatFlags.NoPadding).Width + 6, 14);
			cMap.lstElements.Add(cButton);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (classButton cButton in cMap.lstElements)
			{
				bool bolHighlight = cButton == cButtonUnderMouse;
				using (SolidBrush brush = new SolidBrush(bolHighlight ? cButton.Backcolor_Highlight : cButton.Backcolor_Idle))
					e.Graphics.FillRectangle(brush, cButton.rec);
				TextRenderer.DrawText(e.Graphics, cButton.Text, Font, cButton.rec, bolHighlight ? cButton.Forecolor_Highlight : cButton.Forecolor_Idle, TextFormatFlags.NoPadding | TextFormatFlags.HorizontalCenter);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			classButton cButton = cMap.lstElements.FirstOrDefault(b => b.rec.Contains(e.Location));
			if (cButton != cButtonUnderMouse)
			{
				cButtonUnderMouse = cButton;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			cButtonUnderMouse = null;
			Invalidate();
		}
	}
}
