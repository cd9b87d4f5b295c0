/*
 * Exception type carrying only a message, for failed NBT tag queries.
 */
namespace LibNbt.Exceptions {

	public class NbtQueryException : System.Exception {

		public NbtQueryException(string message) : base(message) {
		}
	}
}
