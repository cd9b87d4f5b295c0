/*
 * android_streaming copies the current map and the edit base map from the streaming folder into
 * persistentDataPath, and does so only when the platform is Android. The test writes two small
 * files under a fresh DataRoot, adds the component on the default platform and expects no copy. It
 * then switches the platform to Android and expects byte-identical copies. Last, it loads the game
 * scene with the copied map deleted and expects chunk_2_0_2 to be built.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J21_AndroidStreamingTests
{
	[Fact]
	public void android_streaming_copies_the_map_and_edit_base_map_only_on_android()
	{
		Host.Start("empty");
		Player.DataRoot = Path.Combine(Path.GetTempPath(), "j21a_" + System.Guid.NewGuid().ToString("N"));
		string streaming = Path.Combine(Player.DataRoot, "streaming"), persistent = Application.persistentDataPath;
		Directory.CreateDirectory(streaming);
		File.WriteAllBytes(Path.Combine(streaming, "fm_ambush.fm"), new byte[] { 1, 2, 3 });
		File.WriteAllBytes(Path.Combine(streaming, "base.fm"), new byte[] { 4, 5 });
		FmStatManager.current_fm_file_path = "fm_ambush.fm";
		FmStatSharp.edit_base_map_path = "base.fm";

		// On the default platform nothing is copied after two frames.
		Host.Commands.Run("add a android_streaming");
		Player.Frames(2);
		Assert.False(File.Exists(Path.Combine(persistent, "fm_ambush.fm")));

		Host.Commands.Run("platform Android");
		Host.Commands.Run("add b android_streaming");
		Player.Frames(3);
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(persistent, "fm_ambush.fm")));
		Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Path.Combine(persistent, "base.fm")));
		// Clears the static base-map path, which would otherwise stay set for the scene load and
		// for later tests.
		FmStatSharp.edit_base_map_path = "";

		// The game scene loads its default map on Android too.
		File.Delete(Path.Combine(persistent, "fm_ambush.fm"));
		Host.Commands.Run("load flexi_mine");
		Player.Frames(70);
		Assert.NotNull(GameObject.Find("chunk_2_0_2"));
	}
}
