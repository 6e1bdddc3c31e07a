/*
 * Declares the contract for an object holding GCValue children: appending, inserting, replacing
 * and removing values, enumerating children and descendants, and checking names and value types
 * before values are added.
 */
namespace DXMLBase.Gcv {
	using System;
	using System.Collections.Generic;

	using DXMLBase.Gcv;

	public interface IGCOwner {
		void appendValue(GCValue value);
		void insertValue(GCValue newValue, String insertionPoint);
		void insertValue(GCValue newValue, GCValue insertionPoint);

		/// <summary>
		/// The argument order is the new value first, then the value it replaces.
		/// </summary>
		void replaceValue(GCValue newValue, GCValue oldValue);

		bool removeValue(
				String                  name);
		bool removeValue(
				GCValue                 value);

		/// <summary>
		/// null Not Permissible
		/// </summary>
		IEnumerable<GCValue> Descendants {
			get;
		}
		/// <summary>
		/// null Not Permissible
		/// </summary>
		IEnumerable<GCValue> Children {
			get;
		}
		bool isNameAllowed(
						String                  name);
		void addName(
				GCValue                 newValue);
		void removeName(
				GCValue                 oldValue);
		bool checkAllowedType(
						GCValue.ValueType type);
	}//IGCOwner
}//DXMLBase
