// Stand-in for the LibNbt library's tags (asset replacement: plain, called members only).
using System.Collections;
using System.Collections.Generic;

namespace LibNbt.Tags {

	public abstract class NbtTag {
		public string Name;

		protected NbtTag(string name) {
			Name = name;
		}
	}

	/// <summary>
	/// Named tags in insertion order; the collection initializer adds through Add.
	/// </summary>
	public class NbtCompound : NbtTag, IEnumerable<NbtTag> {
		List<NbtTag> tags = new List<NbtTag>();

		public NbtCompound(string name) : base(name) {
		}

		public void Add(NbtTag tag) {
			tags.Add(tag);
		}

		public IEnumerator<NbtTag> GetEnumerator() {
			return tags.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return tags.GetEnumerator();
		}
	}

	public class NbtShort : NbtTag {
		public short Value;

		public NbtShort(string name, short value) : base(name) {
			Value = value;
		}
	}

	public class NbtInt : NbtTag {
		public int Value;

		public NbtInt(string name, int value) : base(name) {
			Value = value;
		}
	}

	public class NbtFloat : NbtTag {
		public float Value;

		public NbtFloat(string name, float value) : base(name) {
			Value = value;
		}
	}

	public class NbtString : NbtTag {
		public string Value;

		public NbtString(string name, string value) : base(name) {
			Value = value;
		}
	}

	public class NbtByteArray : NbtTag {
		public byte[] Value;

		public NbtByteArray(string name, byte[] value) : base(name) {
			Value = value;
		}
	}

	public class NbtIntArray : NbtTag {
		public int[] Value;

		public NbtIntArray(string name, int[] value) : base(name) {
			Value = value;
		}
	}

	/// <summary>
	/// Blocks of version-1 map files.
	/// </summary>
	public class NbtShortArray : NbtTag {
		public short[] Value;

		public NbtShortArray(string name, short[] value) : base(name) {
			Value = value;
		}
	}
}
