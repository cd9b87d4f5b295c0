// Stand-in for the LibNbt library's NbtFile (asset replacement: plain, called members only).
// NBT: one named root compound; a tag is its type byte, its name (big-endian ushort length,
// UTF-8) and its payload, numbers big-endian, arrays led by an int length, compounds closed by
// TAG_End. The whole file is gzipped when the compressed flag is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using LibNbt.Exceptions;
using LibNbt.Tags;

namespace LibNbt {

	public class NbtFile {
		const int TAG_End = 0, TAG_Short = 2, TAG_Int = 3, TAG_Float = 5, TAG_Byte_Array = 7,
			TAG_String = 8, TAG_Compound = 10, TAG_Int_Array = 11;
		// Plain NBT has no short array; version-1 map files keep their blocks under this id.
		const int TAG_Short_Array = 100;

		public NbtCompound RootTag;

		public void SaveFile(string path, bool compressed) {
			using (Stream file = File.Create(path))
			using (Stream s = compressed ? new GZipStream(file, CompressionMode.Compress) : file) {
				WriteTag(s, RootTag);
			}
		}

		public void LoadFile(string path, bool compressed) {
			if (!File.Exists(path)) {
				throw new FileNotFoundException("no NBT file", path);
			}
			using (Stream file = File.OpenRead(path))
			using (Stream s = compressed ? new GZipStream(file, CompressionMode.Decompress) : file) {
				if (s.ReadByte() != TAG_Compound) {
					throw new InvalidDataException("root of " + path + " is not a compound");
				}
				RootTag = (NbtCompound)ReadTag(s, TAG_Compound);
			}
		}

		/// <summary>
		/// "/root/child/..." from the root's own name down through compounds.
		/// </summary>
		public NbtTag Query(string path) {
			string[] names = path.Split('/');
			if (names.Length < 2 || names[0] != "" || Array.IndexOf(names, "", 1) > 0) {
				throw new NbtQueryException("malformed query path: " + path);
			}
			NbtTag tag = RootTag != null && RootTag.Name == names[1] ? RootTag : null;
			for (int i = 2; i < names.Length && tag != null; i++) {
				NbtTag child = null;
				if (tag is NbtCompound) {
					foreach (NbtTag t in (NbtCompound)tag) {
						if (t.Name == names[i]) {
							child = t;
							break;
						}
					}
				}
				tag = child;
			}
			if (tag == null) {
				throw new KeyNotFoundException("no tag at " + path);
			}
			return tag;
		}

		static void WriteTag(Stream s, NbtTag tag) {
			if (tag is NbtShort) {
				Head(s, TAG_Short, tag);
				Put(s, ((NbtShort)tag).Value, 2);
			} else if (tag is NbtInt) {
				Head(s, TAG_Int, tag);
				Put(s, ((NbtInt)tag).Value, 4);
			} else if (tag is NbtFloat) {
				Head(s, TAG_Float, tag);
				Put(s, BitConverter.SingleToInt32Bits(((NbtFloat)tag).Value), 4);
			} else if (tag is NbtByteArray) {
				byte[] a = ((NbtByteArray)tag).Value;
				Head(s, TAG_Byte_Array, tag);
				Put(s, a.Length, 4);
				s.Write(a, 0, a.Length);
			} else if (tag is NbtString) {
				Head(s, TAG_String, tag);
				PutString(s, ((NbtString)tag).Value);
			} else if (tag is NbtCompound) {
				Head(s, TAG_Compound, tag);
				foreach (NbtTag child in (NbtCompound)tag) {
					WriteTag(s, child);
				}
				s.WriteByte(TAG_End);
			} else if (tag is NbtIntArray) {
				int[] a = ((NbtIntArray)tag).Value;
				Head(s, TAG_Int_Array, tag);
				Put(s, a.Length, 4);
				foreach (int v in a) {
					Put(s, v, 4);
				}
			} else {
				short[] a = ((NbtShortArray)tag).Value;
				Head(s, TAG_Short_Array, tag);
				Put(s, a.Length, 4);
				foreach (short v in a) {
					Put(s, v, 2);
				}
			}
		}

		static NbtTag ReadTag(Stream s, int type) {
			string name = GetString(s);
			switch (type) {
			case TAG_Short:
				return new NbtShort(name, (short)Get(s, 2));
			case TAG_Int:
				return new NbtInt(name, (int)Get(s, 4));
			case TAG_Float:
				return new NbtFloat(name, BitConverter.Int32BitsToSingle((int)Get(s, 4)));
			case TAG_Byte_Array:
				byte[] bytes = new byte[(int)Get(s, 4)];
				s.ReadExactly(bytes, 0, bytes.Length);
				return new NbtByteArray(name, bytes);
			case TAG_String:
				return new NbtString(name, GetString(s));
			case TAG_Compound:
				NbtCompound compound = new NbtCompound(name);
				for (int t = (int)Get(s, 1); t != TAG_End; t = (int)Get(s, 1)) {
					compound.Add(ReadTag(s, t));
				}
				return compound;
			case TAG_Int_Array:
				int[] ints = new int[(int)Get(s, 4)];
				for (int i = 0; i < ints.Length; i++) {
					ints[i] = (int)Get(s, 4);
				}
				return new NbtIntArray(name, ints);
			case TAG_Short_Array:
				short[] shorts = new short[(int)Get(s, 4)];
				for (int i = 0; i < shorts.Length; i++) {
					shorts[i] = (short)Get(s, 2);
				}
				return new NbtShortArray(name, shorts);
			// Only the short, int, float, byte-array, string, compound and int-array tags (and the
			// short-array id) are read here, so byte, long, double and list tags, which the NBT
			// format defines, raise InvalidDataException in this stub.
			default:
				throw new InvalidDataException("unknown NBT tag type " + type);
			}
		}

		static void Head(Stream s, int type, NbtTag tag) {
			s.WriteByte((byte)type);
			PutString(s, tag.Name);
		}

		// Big-endian: the highest of the n low bytes first.
		static void Put(Stream s, long v, int n) {
			for (int i = n - 1; i >= 0; i--) {
				s.WriteByte((byte)(v >> (8 * i)));
			}
		}

		static long Get(Stream s, int n) {
			long v = 0;
			for (int i = 0; i < n; i++) {
				int b = s.ReadByte();
				if (b < 0) {
					throw new EndOfStreamException("NBT data ends inside a tag");
				}
				v = (v << 8) | (uint)b;
			}
			return v;
		}

		static void PutString(Stream s, string text) {
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			Put(s, bytes.Length, 2);
			s.Write(bytes, 0, bytes.Length);
		}

		static string GetString(Stream s) {
			byte[] bytes = new byte[(int)Get(s, 2)];
			s.ReadExactly(bytes, 0, bytes.Length);
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
