namespace DraroVel
{
	/// <summary>
	/// Summary description for CAlltem.
	/// </summary>
	//V1.2.2
	public class CAlltem
	{
	public CAlltem(string allString)
		{
			AllString_=allString;
		}
		/// <summary>
		/// The text given to the constructor is what a list shows for this item.
		/// </summary>
		public override string ToString()
		{
			return AllString_;
		}
		private string AllString_;
	}
}
