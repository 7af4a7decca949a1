namespace RenvoTec {
	using System.IO;

	/// <summary>
	/// A value that writes and reads its own binary data.
	/// </summary>
	public interface IDravatroSerializable {
		void WriteBinary(BinaryWriter aBinWriter);
		void ReadBinary(BinaryReader aBinReader);
	}
}
