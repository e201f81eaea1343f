using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HTML_ator;
using ObdeRen.classObdeRen;
using Xunit;

namespace HTML_ator.Tests
{
	public class formHTMLatorTests
	{
		static T Get<T>(object o, string strName)
		{
			return (T)o.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		[Fact]
		public void Starts_WithSevenBoxesAndTheTagButtons()
		{
			formHTMLator form = new formHTMLator();
			var lstGrb = Get<System.Collections.Generic.List<groupBox>>(form, "lstGrb");
			Assert.Equal(new[] { "Search:", "Get Next", "Remove", "Swap", "Clean", "Toggle", "File" }, lstGrb.Select(g => g.Text));
			Assert.Equal(110, Get<classMultiButtonPic>(form, "cMBP_HTMLTagList").cMap.lstElements.Count);
		}
	}
}
