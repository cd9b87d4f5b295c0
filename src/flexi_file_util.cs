/*
 * Directory helpers that find a file by the end of its name, plus a whole-file byte reader.
 */
using System.IO;

public class flexi_file_util {

	/// <summary>
	/// Looks only at files directly in p_path, not in subfolders; the first name ending in p_ext
	/// returns true.
	/// </summary>
	public static bool is_include_dir (string p_path, string p_ext){

		DirectoryInfo di = new DirectoryInfo (p_path);
		FileInfo[] fi = di.GetFiles ();
		DirectoryInfo[] subFolder = di.GetDirectories();

		foreach (var f in fi) {
			if(f.Name.EndsWith(p_ext)){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the bare file name, not a path, or string.Empty when none matches.
	/// </summary>
	public static string get_ext_file_in_dir (string p_path, string p_ext){

		DirectoryInfo di = new DirectoryInfo (p_path);
		FileInfo[] fi = di.GetFiles ();
		DirectoryInfo[] subFolder = di.GetDirectories();

		foreach (var f in fi) {
			if(f.Name.EndsWith(p_ext)){
				return f.Name;
			}
		}

		return string.Empty;
	}

	public static byte[] LoadBytes(string path) {
		FileStream fs = new FileStream(path, FileMode.Open);
		BinaryReader bin = new BinaryReader(fs);
		byte[] rd = bin.ReadBytes((int)bin.BaseStream.Length);
		bin.Close();
		return rd;
	}


}
