/*
 * Exposes submenu fields on a BaseModel subclass, each backed by a private field. Every setter
 * hands its field by reference to the inherited SetProperty, which decides how the field is
 * updated, while getters return the field directly.
 */
namespace BelreNo
{
	public class SubmenuModel : BaseModel
	{
		string id;
		public string Id
		{
			set
			{
				SetProperty(ref id, value);
			}
			get
			{
				return this.id;
			}
		}

		string name;
		public string Name
		{
			set
			{
				SetProperty(ref name, value);
			}
			get
			{
				return this.name;
			}
		}

		string imageUrl;
		public string ImageUrl
		{
			set
			{
				SetProperty(ref imageUrl, value);
			}
			get
			{
				return this.imageUrl;
			}
		}

		string categoryId;
		public string CategoryId
		{
			set
			{
				SetProperty(ref categoryId, value);
			}
			get
			{
				return this.categoryId;
			}
		}

		bool isRfu;
		public bool IsRfu
		{
			set
			{
				SetProperty(ref isRfu, value);
			}
			get
			{
				return this.isRfu;
			}
		}

		bool isActive;
		public bool IsActive
		{
			set
			{
				SetProperty(ref isActive, value);
			}
			get
			{
				return this.isActive;
			}
		}
	}
}
