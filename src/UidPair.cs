/*
 * Identifies a customization element by its section and Uid, with an optional interface type.
 * Equality compares section and Uid but ignores the type, and for two dummy sections it compares
 * menu group names instead of the section objects.
 */
namespace EvnoTec.ZaldeLix.Customization
{
	public class UidPair
	{
		public enum ControlInterfaceType
		{
			NotSet,
			NotZControl,
			Toolbar,
			Ribbon,
			Dashboard
		}

		public CustomizationSection CustSection { get; private set; }

		public string Uid { get; private set; }

		public ControlInterfaceType UidType { get; private set; }

		public bool IsDummy => CustSection is DummyCustomizationSection;

		public UidPair(CustomizationSection custSection, string uid, ControlInterfaceType type)
		{
			CustSection = custSection;
			Uid = uid;
			UidType = type;
		}

		public UidPair(CustomizationSection custSection, string uid)
		{
			CustSection = custSection;
			Uid = uid;
			UidType = ControlInterfaceType.NotSet;
		}

		public override string ToString()
		{
			if (CustSection == null)
			{
				// A pair with no section yields null rather than a ":Uid" string.
				return null;
			}
			return CustSection.MenuGroupName + ":" + Uid;
		}

		public override bool Equals(object obj)
		{
			return this == (UidPair)obj;
		}

		public override int GetHashCode()
		{
			return Uid?.GetHashCode() ?? 0;
		}

		public static bool operator ==(UidPair a, UidPair b)
		{
			if ((object)a == b)
			{
				return true;
			}
			if ((object)a == null || (object)b == null)
			{
				return false;
			}
			// Dummy sections are matched by MenuGroupName, so two dummy pairs with group "G" and
			// Uid "X" are equal even when their section objects differ.
			if (a.IsDummy && b.IsDummy)
			{
				return a.CustSection?.MenuGroupName == b.CustSection?.MenuGroupName && a.Uid == b.Uid;
			}
			return a.CustSection == b.CustSection && a.Uid == b.Uid;
		}

		public static bool operator !=(UidPair a, UidPair b)
		{
			return !(a == b);
		}
	}
}
