using System.Collections;
using Spine;
using UnityEngine;
using Xunit;

/// <summary>The leaderboard JSON, Persian text and the Spine parts used by the scene.</summary>
public class PartsTests
{
	[Fact]
	public void Esi_parses_its_leaderboard_json_at_start_and_leaves_missing_keys_at_default()
	{
		World.NewGame();
		World.Do("wait 0.1");
		esi.mainClass parsed = World.Get<esi>()._mainClass;
		Assert.Equal("darya", parsed.Result.ObjFrm[0].playerName);
		Assert.Equal(1200, parsed.Result.ObjFrm[0].field1);
		Assert.Equal(new[] { "rank", "name", "score" }, parsed.Result.clm.columnNames);
		esi.mainClass partial = parsed.loadFromString("{\"HasError\":true,\"Result\":{\"ObjFrm\":[{\"playerName\":\"kaveh\",\"played\":4}]}}");
		Assert.True(partial.HasError);
		Assert.Equal(0, partial.Result.ObjFrm[0].rank);
		Assert.Equal(4, partial.Result.ObjFrm[0].played);
	}

	[Fact]
	public void Faconverter_shapes_its_text_once_at_start_with_joined_forms_reversed_and_digits_in_order()
	{
		World.NewGame();
		World.Do("wait 0.1");
		// کارخانه رویاها: kaf-alef-re-khe-alef-nun-he, space, re-vav-ye-alef-he-alef, reversed for display.
		Assert.True(World.Shows("text title: \uFE8E\uFEEB\uFE8E\uFBFE\uFEED\uFEAD \uFEEA\uFEE7\uFE8E\uFEA7\uFEAD\uFE8E\uFB90"));
		// نسخه 1.4 برای اندروید: the number stays 1.4 between the reversed words.
		Assert.True(World.Shows("text version: \uFEAA\uFBFE\uFEED\uFEAD\uFEAA\uFEE7\uFE8D \uFBFC\uFE8D\uFEAE\uFE91 1.4 \uFEEA\uFEA8\uFEB4\uFEE7"));
		// The day name, which the game shows as the scene holds it, is held shaped.
		Assert.Matches("text gameManager.clock: [\uFB50-\uFEFF ]+\n", Commands.Screen());
		faconverter label = World.Get<faconverter>();
		label.txt.text = "سکه";
		World.Do("wait 0.1");
		Assert.Equal("سکه", label.txt.text);
	}

	[Fact]
	public void Scale_and_shear_timelines_blend_toward_their_keys_after_the_last_key_and_between_two()
	{
		Skeleton skeleton = new Skeleton();
		BoneData data = new BoneData("arm") { scaleX = 1, scaleY = 2, shearX = 10 };
		skeleton.bones.Add(new Bone(data));
		Bone bone = skeleton.bones.Items[0];

		ScaleTimeline scale = new ScaleTimeline(2);
		scale.frames = new float[] { 1, 1, 1, 2, 2, 3 };
		scale.Apply(skeleton, 0, 5, null, 0.5f);
		Assert.Equal(1.5f, bone.scaleX, 4);
		Assert.Equal(2 + (6 - 2) * 0.5f, bone.scaleY, 4);
		bone.scaleX = 1;
		scale.Apply(skeleton, 0, 1.25f, null, 1);
		Assert.Equal(1.25f, bone.scaleX, 4);
		scale.Apply(skeleton, 0, 0.5f, null, 1);
		Assert.Equal(1.25f, bone.scaleX, 4);

		ShearTimeline shear = new ShearTimeline(2);
		shear.frames = new float[] { 0, 0, 0, 1, 5, 4 };
		shear.Apply(skeleton, 0, 3, null, 1);
		Assert.Equal(15f, bone.shearX, 4);
		Assert.Equal(4f, bone.shearY, 4);
		shear.Apply(skeleton, 0, 0.5f, null, 1);
		Assert.Equal(12.5f, bone.shearX, 4);
	}

	[Fact]
	public void Ctrl_hides_the_first_named_slot_at_start_and_the_animation_loops_its_scale_and_shear_timelines()
	{
		World.NewGame();
		World.Do("wait 0.1");
		Skeleton skeleton = World.Get<Spine.Unity.SkeletonAnimation>().skeleton;
		Assert.Equal(0f, skeleton.FindSlot("hat").a);
		Assert.Equal(1f, skeleton.FindSlot("body").a);
		// The scene's animation loops each second: half way through, the arm is half grown and half leant.
		World.Do("wait 0.4");
		Assert.True(World.Shows("bone arm scale 1.50 1.50 shear 15.00 0.00"));
		World.Do("wait 1");
		Assert.True(World.Shows("bone arm scale 1.50 1.50 shear 15.00 0.00"));
		World.NoErrors();
	}
}
