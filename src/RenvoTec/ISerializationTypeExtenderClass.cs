namespace RenvoTec {
	/// <summary>
	/// Extends the serialization of type T.
	/// </summary>
	public interface ISerializationTypeExtenderClass<T> {
	}
}
