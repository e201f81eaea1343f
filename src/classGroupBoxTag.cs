namespace HTML_ator
{
	/// <summary>
	/// The Tag of each group box: which box it is, and the z-order slot it returns to when closed.
	/// </summary>
	public class classGroupBoxTag
	{
		public enuGrbList eGrb;
		public int intZOrder_Index;
		public classGroupBoxTag(enuGrbList eGrb)
		{
			this.eGrb = eGrb;
		}
	}
}
