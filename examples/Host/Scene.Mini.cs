/*
 * The mini-games' part of scene sn1, laid out so that a round can be played on typed input:
 * - timber rails (minigame1): seen by a camera looking along +z; on the phone the game aims 205
 *   pixels above the finger, so the starter, five rails and the finisher lie in a row at screen
 *   y 155, x 340 (starter), 440 to 840 (rails), 940 (finisher), in front of a board;
 * - production pool (minigame2) and colour mixing (minigame3): buttons and gauges only;
 * - car puzzle (minigame4): a 6 x 6 board seen from above; board cell (x, z) is at screen
 *   (340 + 100 x, 60 + 100 z); the main car lies across row 2, a lorry blocks column 3, and a car
 *   across row 0 sits right behind the lorry;
 * - egg toss: ten baskets 3 apart from x 900 at height 1 (the game moves a passed basket on by
 *   30), each with a solid bottom; a tap shoots the egg into the next basket;
 * - water game: seen by its own camera, world x = 6003 + (screen x - 640) / 100; three drops fall
 *   one after another in columns x 6000, 6003 and 6006 (screen 340, 640, 940); the pad starts at x 6000 with
 *   three rewards 1 apart riding on it; a touched reward is gone, so a fresh one must meet each drop.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	public const int RailsLayer = 8;
	public const int CarLayer = 9;

	static void MiniGames(minigames mini, camManager cam, gameManager game)
	{
		mini.camCTRL = cam;
		mini.gameCTRL = game;
		Rails(mini, cam.minigames[0].transform);
		Pool(mini, cam.minigames[1].transform);
		Colours(mini, cam.minigames[2].transform);
		Cars(mini, cam.minigames[3].transform);
		EggToss(cam);
		Water(cam);
	}

	static void Rails(minigames mini, Transform root)
	{
		GameObject eye = Obj("railsCamera", root, 5100, 0, -10);
		mini.Cam = eye.AddComponent<Camera>();
		GameObject board = Obj("railsBoard", root, 5100, 0, 1);
		board.AddComponent<BoxCollider>().size = new Vector3(20, 20, 0.1f);
		for (int k = 0; k <= 6; k++)
		{
			GameObject piece = Obj(k == 0 ? "starter" : k == 6 ? "finisher" : "rail" + k, root, 5097 + k, 0, 0);
			piece.layer = RailsLayer;
			piece.tag = k == 0 ? "miniGameStarter" : k == 6 ? "miniGameFinisher" : "miniGameRail";
			piece.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 0.1f);
			piece.AddComponent<Renderer>();
			if (k > 0 && k < 6) mini.rails.Add(piece.AddComponent<minigame1Rail>());
		}
		mini.colorActive = Color.green;
		mini.colorDefault = Color.white;
		mini.particle = Obj("sawdust", root).AddComponent<ParticleSystem>();
		mini.particle.loop = true;
		mini.particle.playOnAwake = false;
	}

	static void Pool(minigames mini, Transform root)
	{
		mini.workProgress = new int[4];
		mini.workerXp = new[] { 20, 20, 20, 20 };
		mini.productCount = new int[4];
		mini.Anim_wokers = Children<Animator>(4, "minigames.worker", root);
		mini.workerGages = Children<Image>(4, "minigames.gage", root);
		mini.product = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject p = UI("minigames.product" + i, root);
			p.AddComponent<Image>().enabled = false;
			return (RectTransform)p.transform;
		}).ToArray();
		mini.product_list = new GameObject[40];
		mini.btn_harvest = Objects(4, "minigames.btn_harvest", root, false, true);
		mini.uiM2Done = Panel("minigames.uiM2Done", root);
	}

	static void Colours(minigames mini, Transform root)
	{
		mini.hintActivator = UI("minigames.hintActivator", root);
		mini.hintActivator.AddComponent<Button>();
		mini.btn_go = UI("minigames.btn_go", root);
		mini.btn_go.AddComponent<Button>();
		mini.furnitures = Blanks<Sprite>(4, "furniture");
		mini.ColorShow = Obj("colorShow", root).AddComponent<SpriteRenderer>();
		mini.notEnoughColor = Panel("minigames.notEnoughColor", root);
	}

	static void Cars(minigames mini, Transform root)
	{
		GameObject eye = Obj("carsCamera", root, -15.8f, 10, -16.83f);
		eye.transform.eulerAngles = new Vector3(90, 0, 0);
		mini.Cam3 = eye.AddComponent<Camera>();
		mini.parentPanel = Obj("carBoard", root, -18.8f, 0, -19.83f).transform;
		mini.cars = Blanks<Sprite>(7, "car");
		mini.levels = new[] { "0*2*H*2#3*0*V*3#4*0*H*2", "0*2*H*2#3*0*V*3#4*0*H*2", "0*2*H*2#3*0*V*3#4*0*H*2" };
		GameObject car = Prefab(Obj("car"));
		car.tag = "mini4Slots";
		car.layer = CarLayer;
		car.AddComponent<SpriteRenderer>();
		car.AddComponent<BoxCollider>();
		car_puzzle_checker checker = car.AddComponent<car_puzzle_checker>();
		checker.carLayer = 1 << CarLayer;
		checker.front = Obj("front", car.transform, 0, 2.727f, 0).transform;
		checker.back = Obj("back", car.transform, 0, -2.727f, 0).transform;
		mini.carsSlot = car;
		mini.btn_m4Start = UI("minigames.btn_m4Start", root).AddComponent<Button>();
	}

	static void EggToss(camManager cam)
	{
		Transform root = cam.eggGame.transform;
		eggManager eggs = root.gameObject.AddComponent<eggManager>();
		eggs.camCTRL = cam;
		eggs.scn = Obj("scene", root, 0, 0, 0).transform;
		eggs.fg = Obj("foreground", root, 0, 0, 0).transform;
		eggs.force = new Vector2(150, 500);
		eggs.baskets = Enumerable.Range(0, 10).Select(k =>
		{
			GameObject basket = Obj("basket" + k, eggs.scn, 900 + 3 * k, 1, 0);
			BoxCollider2D trigger = basket.AddComponent<BoxCollider2D>();
			trigger.isTrigger = true;
			basket.AddComponent<eggTrigger>().mainCTRL = eggs;
			basket.AddComponent<Animation>();
			Obj("basket", basket.transform, 900 + 3 * k, 1, 0);
			Obj("bottom", basket.transform, 900 + 3 * k, 0.4f, 0).AddComponent<BoxCollider2D>().size = new Vector2(1, 0.2f);
			return basket.transform;
		}).ToArray();
		eggs.basketsAnim = eggs.baskets.Take(3).ToArray();
		GameObject egg = Obj("egg", root, 900, 1, 0);
		egg.AddComponent<SpriteRenderer>();
		egg.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		eggs.egg = egg.AddComponent<Rigidbody2D>();
		GameObject award = Obj("awardEgg", eggs.baskets[9], 927, 1.35f, 0);
		award.tag = "tg_newegg";
		award.AddComponent<BoxCollider2D>().isTrigger = true;
		award.AddComponent<eggTrigger>().mainCTRL = eggs;
		eggs.awardEgg = award.AddComponent<SpriteRenderer>();
		eggs.spr_newEggs = Blanks<Sprite>(3, "newEgg");
		eggs.backs = Children<SpriteRenderer>(2, "back", eggs.scn).Select(s => s.transform).ToArray();
		eggs.forgs = Children<SpriteRenderer>(2, "forg", eggs.fg).Select(s => s.transform).ToArray();
		eggs.dayNightColor = new[] { Color.white, new Color(1, 0.8f, 0.6f, 1), new Color(0.3f, 0.3f, 0.5f, 1) };
		eggs.eggs = Objects(3, "eggManager.eggs", root, true, true);
		eggs.finishScreen = Panel("eggManager.finishScreen", root);
		GameObject poof = Prefab(Obj("poof"));
		poof.AddComponent<ParticleSystem>();
		poof.AddComponent<CFX_AutoDestructShuriken>();
		eggs.poofParticle = poof;
	}

	static void Water(camManager cam)
	{
		Transform root = cam.waterGame.transform;
		waterManager water = root.gameObject.AddComponent<waterManager>();
		GameObject eye = Obj("waterCamera", root, 6003, 2, -10);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		water.pad = Obj("pad", root, 6000, 1, 0).AddComponent<padManager>();
		water.waterParent = Obj("water", root).transform;
		water.finishPanel = Panel("waterManager.finishPanel", root);
		float[] heights = { 5, 15, 30 };
		for (int k = 0; k < 3; k++)
		{
			GameObject drop = Obj("drop", water.waterParent, 6000 + 3 * k, heights[k], 0);
			drop.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			drop.AddComponent<Rigidbody2D>();
			GameObject reward = Obj("reward" + k, water.pad.transform, 5999 + k, 1, 0);
			BoxCollider2D box = reward.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = new Vector2(0.9f, 0.5f);
			reward.AddComponent<getReward>().padl = water.pad;
		}
		GameObject floor = Obj("floor", root, 6002, -1, 0);
		BoxCollider2D ground = floor.AddComponent<BoxCollider2D>();
		ground.isTrigger = true;
		ground.size = new Vector2(20, 1);
		floorManager fm = floor.AddComponent<floorManager>();
		fm.waterCTRL = water;
		GameObject splash = Prefab(Obj("splash"));
		splash.AddComponent<ParticleSystem>();
		splash.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		fm.spl = splash;
	}
}
