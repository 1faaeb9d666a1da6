/*
 * Lookup entry of id, name and category; every set of name calls OnPropertyChanged with "name",
 * even when unchanged.
 */
namespace JaldeZo.Model.EquivalencyHE
{
	public class InstitueDetailsLookupItem : BaseModel
	{
		public int id { get; set; }

		private string _name;

		public string name
		{
			get { return _name; }
			set
			{
				_name = value;
				OnPropertyChanged("name");
			}
		}
		public int category { get; set; }
	}
}
