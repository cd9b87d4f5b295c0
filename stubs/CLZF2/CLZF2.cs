// Stand-in for the CLZF2 asset, LZF compression (asset replacement: plain, called members only).
// LZF data is a run of chunks led by a control byte c:
//   c < 32          a literal run: the next c + 1 bytes are copied as they are;
//   c = LLLooooo    a back reference: copy L + 2 bytes (L = 7 adds the next byte to L) starting
//                   ((ooooo << 8) | next byte) + 1 bytes back in the output.
using System.Collections.Generic;
using System.IO;

public static class CLZF2 {
	const int MaxLiteral = 32;
	const int MaxOffset = 8192;
	const int MaxMatch = 7 + 255 + 2;

	public static byte[] Compress(byte[] input) {
		MemoryStream output = new MemoryStream();
		// Last position of each three-byte sequence seen so far.
		Dictionary<int, int> last = new Dictionary<int, int>();
		int literal = 0;
		int i = 0;
		while (i + 2 < input.Length) {
			int key = Key(input, i);
			int r;
			if (last.TryGetValue(key, out r) && i - r <= MaxOffset) {
				int len = 3;
				int max = System.Math.Min(MaxMatch, input.Length - i);
				while (len < max && input[r + len] == input[i + len]) {
					len++;
				}
				Literals(output, input, literal, i);
				int l = len - 2;
				int off = i - r - 1;
				if (l < 7) {
					output.WriteByte((byte)((l << 5) | (off >> 8)));
				} else {
					output.WriteByte((byte)((7 << 5) | (off >> 8)));
					output.WriteByte((byte)(l - 7));
				}
				output.WriteByte((byte)off);
				for (int k = i; k < i + len && k + 2 < input.Length; k++) {
					last[Key(input, k)] = k;
				}
				i += len;
				literal = i;
			} else {
				last[key] = i;
				i++;
			}
		}
		Literals(output, input, literal, input.Length);
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] input) {
		List<byte> output = new List<byte>(input.Length * 2);
		int i = 0;
		while (i < input.Length) {
			int c = input[i++];
			if (c < MaxLiteral) {
				for (int n = 0; n <= c; n++) {
					output.Add(input[i++]);
				}
			} else {
				int len = c >> 5;
				if (len == 7) {
					len += input[i++];
				}
				int r = output.Count - (((c & 0x1f) << 8) | input[i++]) - 1;
				if (r < 0) {
					throw new InvalidDataException("LZF back reference before the start");
				}
				for (int n = 0; n < len + 2; n++) {
					output.Add(output[r++]);
				}
			}
		}
		return output.ToArray();
	}

	static int Key(byte[] data, int i) {
		return (data[i] << 16) | (data[i + 1] << 8) | data[i + 2];
	}

	static void Literals(MemoryStream output, byte[] input, int from, int to) {
		while (from < to) {
			int n = System.Math.Min(MaxLiteral, to - from);
			output.WriteByte((byte)(n - 1));
			output.Write(input, from, n);
			from += n;
		}
	}
}
