namespace RenvoTec {
	/// <summary>
	/// Base of the serialization wrappers.
	/// </summary>
	public class DravatroSerializerBase {
	}
}
