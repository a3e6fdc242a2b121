/*
 * Boots a baseball game and registers prefab art for two bodies and a shirt through
 * Host.NewPrefab. It then places an "Avatar Locator" and an AvatarEditor and steps the host, so
 * that an avatar appears at the locator's position. Clicks on the editor's buttons change the
 * avatar's items, which are checked by name and in order through Items. The shirt's skinned mesh
 * must be bound to the avatar's own "Model/Spine" bone. Changing the body replaces the avatar with
 * a clone that holds all six items, and the same shirt renderer is then bound to the new spine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AvatarEditorTests : GameTest
{
	/// <summary>
	/// A prefab of the pack's avatar art as the host holds it: a "Spine" bone and a skinned mesh,
	/// under an animated model for a body.
	/// </summary>
	static void Art(string name, bool body)
	{
		var root = Host.NewPrefab(name);
		var parent = root;
		if (body)
		{
			parent = new GameObject("Model");
			parent.transform.parent = root.transform;
			parent.AddComponent<Animator>();
		}
		var spine = new GameObject("Spine");
		spine.transform.parent = parent.transform;
		var mesh = new GameObject("Mesh");
		mesh.transform.parent = parent.transform;
		mesh.AddComponent<SkinnedMeshRenderer>().bones = new[] { spine.transform };
	}

	static string[] Items(Avatar avatar)
	{
		return avatar.GetAvatarItems().Select(i => i.name).ToArray();
	}

	static Transform Spine(Avatar avatar)
	{
		return avatar.transform.Find("Model/Spine");
	}

	[Fact]
	public void F18_AvatarEditorCyclesTheItemsOnTheAvatar()
	{
		Boot(GameType.Baseball);
		Art("ricky.body", true);
		Art("ashley.body", true);
		Art("ashley.shirt", false);
		var locator = new GameObject("Avatar Locator");
		locator.transform.position = new Vector3(2f, 0f, 5f);
		var editor = new GameObject("Avatar Editor").AddComponent<AvatarEditor>();
		// The avatar is looked up only after a host step, so the editor has a frame in which to
		// build it under the locator.
		Host.Step();
		var avatar = locator.GetComponentInChildren<Avatar>();
		Assert.Equal(locator.transform.position, avatar.transform.position);
		Assert.Equal(new[] { "ricky.head", "ricky.pants", "ricky.shirt", "ricky.shoes" }, Items(avatar));

		editor.OnHeadClicked();
		editor.OnHairClicked();
		editor.OnShirtClicked();
		editor.OnPantsClicked();
		editor.OnShoesClicked();
		// The first hat has no art in the pack: nothing is put on.
		editor.OnHatClicked();
		Host.Step();
		Assert.Equal(new[] { "ashley.head", "ashley.hair", "ashley.shirt", "ashley.pants", "ashley.shoes" }, Items(avatar));
		var shirt = avatar.FindAvatarItem("shirt").GetComponentInChildren<SkinnedMeshRenderer>();
		Assert.Same(Spine(avatar), shirt.bones[0]);

		editor.OnHatClicked();
		editor.OnHatClicked();
		editor.OnHatClicked();
		Assert.Equal("achmed.hat", avatar.FindAvatarItem(".hat").name);

		editor.OnBodyClicked();
		Host.Step();
		var ashley = locator.GetComponentInChildren<Avatar>();
		// The old avatar reference converts to false through the Unity object's bool conversion,
		// so this passes only if that avatar was destroyed.
		Assert.False(avatar);
		Assert.Equal("ashley.body(Clone)", ashley.name);
		Assert.Equal(6, Items(ashley).Length);
		Assert.Same(Spine(ashley), shirt.bones[0]);
		Assert.Empty(Host.Exceptions);
	}
}
