/*
 * Checks flexi_file_util against a temp folder that holds a .txt, a .fm, and a .plan inside a
 * subfolder. Only top-level files count and extensions match case-sensitively. get_ext_file_in_dir
 * returns the bare file name or an empty string, and LoadBytes returns the raw bytes.
 */
using System.IO;
using Xunit;

public class J4_FileUtilTests {
	[Fact]
	public void FindsTopLevelFileByCaseSensitiveExtensionAndLoadsBytes() {
		string dir = Path.Combine(Path.GetTempPath(), "j4_" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "sub"));
		File.WriteAllText(Path.Combine(dir, "notes.txt"), "x");
		File.WriteAllBytes(Path.Combine(dir, "world.fm"), new byte[] { 0, 255, 7 });
		File.WriteAllText(Path.Combine(dir, "sub", "house.plan"), "p");

		Assert.True(flexi_file_util.is_include_dir(dir, ".fm"));
		Assert.Equal("world.fm", flexi_file_util.get_ext_file_in_dir(dir, ".fm"));
		// house.plan sits only in sub, so it is not found.
		Assert.False(flexi_file_util.is_include_dir(dir, ".plan"));
		Assert.False(flexi_file_util.is_include_dir(dir, ".FM"));
		Assert.Equal("", flexi_file_util.get_ext_file_in_dir(dir, ".plan"));
		Assert.Equal(new byte[] { 0, 255, 7 }, flexi_file_util.LoadBytes(Path.Combine(dir, "world.fm")));
	}
}
