/*
 * Runs one formHTMLator window on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace HTML_ator
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new formHTMLator());
		}
	}
}
