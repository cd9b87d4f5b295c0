/*
 * Checks that the character model mirrors the player: the crouch flag, a direction type for each
 * movement key, the shoot pose and the weapon in hand. It then checks the armour: it starts
 * crouched, shows a weapon's skin and pose, keeps that weapon through death and respawn, switches
 * to a self mesh while ridden and turns back when left. Game from the first person cases sets up
 * the scene. Animator parameters and hand scales are read straight from the PlayerMeshController
 * components.
 */
using UnityEngine;
using Xunit;

public class J17_CharacterModelTests
{
	[Fact]
	public void Model_follows_crouch_pose_moves_weapon_and_titan_ride()
	{
		J15_FirstPersonPlayerTests.Game();
		PlayerMeshController self = J15_FirstPersonPlayerTests.Get<PlayerMeshController>("SelfMesh");
		Animator anim = self.animator;
		// The own model's hand is scaled down to 0.01.
		Assert.Equal(Vector3.one * 0.01f, self.left_hand_obj.transform.localScale);
		J15_FirstPersonPlayerTests.Run("hold C", "frames 2");
		Assert.True(anim.GetBool("is_crouch"));
		J15_FirstPersonPlayerTests.Run("release C", "frames 2");
		Assert.False(anim.GetBool("is_crouch"));
		string[] keys = { "W", "S", "D", "A" };
		for (int i = 0; i < 4; i++)
		{
			J15_FirstPersonPlayerTests.Run("hold " + keys[i], "frames 1", "release " + keys[i]);
			// W, S, D and A give direction types 1 to 4, in that order.
			Assert.Equal(i + 1, anim.GetInteger("direction_type"));
		}
		J15_FirstPersonPlayerTests.Run("key B", "frames 1", "call SelfMesh PlayerMeshController.input_control");
		// After B the model is not in the shoot pose.
		Assert.False(anim.GetBool("is_shoot"));
		J15_FirstPersonPlayerTests.Run("key Alpha1", "frames 30");
		// Slot 1 holds weapon 105, and the model takes it on.
		Assert.Equal(105, self.current_weapon);

		// The armour: crouched and unarmed until ridden; its model shows a weapon's skin and pose.
		J15_FirstPersonPlayerTests.Run("call GameController flexi_mine_controller.spawn_titan 30,4,30", "frames 1");
		GameObject titanObj = GameObject.Find("i_prefabTitan(Clone)");
		PlayerMeshController titan = titanObj.GetComponent<PlayerMeshController>();
		// A fresh armour is crouched.
		Assert.True(titan.animator.GetBool("is_crouch"));
		J15_FirstPersonPlayerTests.Run("send i_prefabTitan(Clone) crouch_off", "send i_prefabTitan(Clone) crouch_on");
		// crouch_off followed by crouch_on leaves the armour's collider at a height of 1.35.
		Assert.Equal(1.35f, titanObj.GetComponent<CapsuleCollider>().height, 3);
		J15_FirstPersonPlayerTests.Run("send i_prefabTitan(Clone) set_weapon_skin 106");
		// Skin 106 shows weapon object 1 and the shoot pose.
		Assert.True(titan.weapon_objs[1].activeSelf && titan.animator.GetBool("is_shoot"));
		// Dead and back, the model holds the weapon it held before.
		J15_FirstPersonPlayerTests.Run("call i_prefabTitan(Clone) PlayerMeshController.rpc_dead 0 0 0 0 0 0", "call i_prefabTitan(Clone) PlayerMeshController.rpc_respawn");
		// The weapon held before death is kept after the respawn.
		Assert.Equal(106, titan.current_weapon);
		J15_FirstPersonPlayerTests.Run("send FPSPlayer set_selected_titan i_prefabTitan(Clone)", "key V", "frames 2");
		Assert.True(titan.is_ridden && titan.is_self_mesh);
		// While ridden, the armour is the player's own mesh and its right hand shrinks to 0.01.
		Assert.Equal(Vector3.one * 0.01f, titan.right_hand_obj.transform.localScale);
		J15_FirstPersonPlayerTests.Run("key B", "frames 2");
		Assert.False(titan.is_ridden);
		// Leaving restores the full hand scale. The armour's target name is ARMOR.
		Assert.Equal(Vector3.one, titan.right_hand_obj.transform.localScale);
		Assert.Equal("ARMOR", titanObj.GetComponent<Target>().TargetName);
	}
}
