/*
 * Plain holder of a name and link pair, with no change notification; the constructor sets both.
 */
namespace ZenreVex.Config
{
	public class ExternalSoftwareViewModel
	{
		private string _name;
		private string _link;

		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		public string Link
		{
			get { return this._link; }
			set { this._link = value; }
		}
		
		public ExternalSoftwareViewModel(string name, string link)
		{
			this.Name = name;
			this.Link = link;
		}
	}
}
