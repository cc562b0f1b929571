/*
 * Names each kind of JSON value; None is the first member, value 0.
 */
namespace LitJson {
	public enum JsonType {
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}
}
