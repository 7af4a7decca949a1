/*
 * Writes a value as its runtime type's full name followed by the value's own binary data, and
 * reads it back by resolving that name, creating an instance of that type and letting it fill
 * itself from the reader. Write and Read must stay in step: the type string comes first, then
 * whatever WriteBinary emits and ReadBinary consumes.
 */
namespace RenvoTec {
	using UnityEngine;
	using System;
	using System.IO;

	/// <summary>
	/// Serialization wrapper that writes a value's type name followed by the value's own binary data, and reads it back the same way.
	/// </summary>
	public class DravatroSerializerClass<TValue> : DravatroSerializerBase where TValue : IDravatroSerializable, new() {
		#region === PROPERTIES ==============================================================================================================================
		private static ISerializationTypeExtenderClass<TValue> mValSrzTypeExt;
		#endregion === PROPERTIES ===========================================================================================================================

		#region === CONSTRUCTORS ============================================================================================================================
		#endregion === CONSTRUCTORS =========================================================================================================================

		#region === STATIC METHODS ==========================================================================================================================
		public static TValue Read(BinaryReader aBinReader, out TValue aValue) {
			// Type.GetType returns null for a name it cannot resolve, which the check below turns
			// into an exception.
			Type lValueType = Type.GetType(aBinReader.ReadString());
			// Accepts TValue itself or any type derived from it, so a derived value written
			// through a base-typed serializer reads back as the derived type.
			if (lValueType == null || !typeof(TValue).IsAssignableFrom(lValueType)) {
				throw new InvalidCastException("Serialized type is not compatible with " + typeof(TValue).FullName);
			}
			// Needs a parameterless constructor on the resolved type; the new() constraint
			// guarantees one only for TValue, not for derived types.
			aValue = (TValue)Activator.CreateInstance(lValueType);
			aValue.ReadBinary(aBinReader);
			return aValue;
		}
		public static void Write(BinaryWriter aBinWriter, TValue aValue) {
			// Uses the runtime type rather than TValue so Read can recreate the exact derived
			// type.
			aBinWriter.Write(aValue.GetType().FullName);
			aValue.WriteBinary(aBinWriter);
		}
		#endregion === STATIC METHODS =======================================================================================================================
	}
}
