/*
 * Item id that compares by its Uid string: Equals, both operators and the hash all use it, so two
 * instances with the same uid match as dictionary keys.
 */
using System;

namespace Things.Models
{
	/// <summary>
	/// Item id: compared by value, and its text form is the uid.
	/// </summary>
	[Serializable]
	public class ThingType : IEquatable<ThingType>
	{
		public string Uid;

		public ThingType(string uid)
		{
			Uid = uid;
		}

		public bool Equals(ThingType other)
		{
			return !ReferenceEquals(other, null) && Uid == other.Uid;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ThingType);
		}

		public override int GetHashCode()
		{
			return Uid == null ? 0 : Uid.GetHashCode();
		}

		public override string ToString()
		{
			return Uid;
		}

		public static bool operator ==(ThingType a, ThingType b)
		{
			// Two nulls are equal; null against an instance is not.
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(ThingType a, ThingType b)
		{
			return !(a == b);
		}
	}
}
