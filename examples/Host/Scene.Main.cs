/*
 * Scene sn1, built in code as the engine scene must have been: the camera rig, the city, nine
 * factory slots (0, the city, empty) with their work, scare, rest and fire points, the prefabs, the
 * UI managers with their lists and texts, the online parts and the mini-games. Starting values pass
 * the game's own secure checks: 91 coins for secureC 300, level 1 for secureL 5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	/// <summary>
	/// Workshop numbers run from 1 to 8. Per-workshop arrays below are sized Workshops + 1, so a
	/// workshop's number is its index and slot 0 stands for the city.
	/// </summary>
	public const int Workshops = 8;
	/// <summary>
	/// Each workshop gets this many work points, spaced 0.9 apart in Factories.
	/// </summary>
	public const int WorkPointsPerWorkshop = 10;

	/// <summary>x of the centre of workshop or view i; the city is at x -140.</summary>
	public static float ViewX(int i) { return i == 0 ? -140 : i * 100; }

	/// <summary>
	/// Member names in owner.field form. They are handed to FillBlanks as the last step of
	/// BuildMain.
	/// </summary>
	static readonly HashSet<string> activeBlanks = new HashSet<string>
	{
		"hamburgerManager.btn_open", "hamburgerManager.workerView", "hamburgerManager.btn_offer", "hamburgerManager.uiMain",
		"hamburgerManager.uiStart", "hamburgerManager.uiBuySlots", "hamburgerManager.uiSellSlots",
		"camManager.cityObj", "camManager.uiRightTop", "camManager.uiTopPanel",
		"gameManager.btn_addworker", "shopSlotManager.Slots", "minigames.hintActivator", "minigames.btn_go",
		"minigames.btn_M2Start", "minigames.tvDim", "machinManager.uiClass.qobar1", "machinManager.uiClass.qobar2",
		"machinManager.factoryShower.gageLight", "leaderManager.profile_buttons", "worker.mentalUI",
	};

	static void BuildMain()
	{
		// These are cleared first so that a repeated build does not keep entries from the previous
		// one.
		panels.Clear();
		prefabs.Clear();
		textPanels.Clear();
		// Each key names a text member and each value names the panel it belongs to, both in
		// owner.field form. Every panel named here is made in Panels.
		textPanels["hamburgerManager.dayChangePayment"] = "hamburgerManager.uiDayChange";
		textPanels["hamburgerManager.dayChangeWorkers"] = "hamburgerManager.uiDayChange";
		textPanels["hamburgerManager.txt_rushRisk"] = "hamburgerManager.rushPupup";
		textPanels["giftManager.txt_giftMessage"] = "giftManager.giftWindow";
		textPanels["giftManager.txt_giftcount"] = "giftManager.giftWindow";
		textPanels["leaderManager.board_profile_name"] = "leaderManager.uiLeader";
		textPanels["leaderManager.board_profile_rank"] = "leaderManager.uiLeader";
		textPanels["shopSlotManager.txt_Res_count"] = "hamburgerManager.uiShopResource";
		textPanels["shopSlotManager.txt_currentBuy"] = "hamburgerManager.uiShopResource";
		textPanels["shopSlotManager.txt_buyCount"] = "shopSlotManager.ShopPicker";

		// The three input fields come first, in this order: leader name, leader mail, gift code.
		GameObject online = Obj("leaderManager");
		// The leader manager sits on the online object itself, and the gift and Backtory managers
		// are its children.
		leaderManager leader = online.AddComponent<leaderManager>();
		giftManager gift = Add<giftManager>("giftManager", online.transform);
		BacktoryManager backtory = Add<BacktoryManager>("BacktoryManager", online.transform);
		leader.input = UI("leaderManager.input", leader.transform).AddComponent<InputField>();
		leader.mailInput = UI("leaderManager.mailInput", leader.transform).AddComponent<InputField>();
		gift.input_giftCode = UI("giftManager.input_giftCode", gift.transform).AddComponent<InputField>();

		// Every manager is created before any wiring, because the helpers below link the managers
		// to one another.
		gameManager game = Add<gameManager>("gameManager");
		hamburgerManager ham = Add<hamburgerManager>("hamburgerManager");
		camManager cam = Add<camManager>("camManager");
		shopSlotManager shop = Add<shopSlotManager>("shopSlotManager");
		TaskManager tasks = Add<TaskManager>("TaskManager");
		tutorialManager tut = Add<tutorialManager>("tutorialManager");
		minigames mini = Add<minigames>("minigames");
		GameHandler store = Add<GameHandler>("GameHandler");
		Add<signalCTRL>("signalCTRL");

		// The call order matters. Panels makes chooseWorkshop, chooseNewWorkshop and uiLeader,
		// which Hamburger and Online parent objects to. Camera makes the mini-game roots that
		// MiniGames and Parts fill.
		Panels(ham, game, tut, shop, leader, gift);
		Camera(cam, game, ham, mini);
		Game(game, ham, tasks);
		Factories(game, ham);
		Hamburger(ham, game, cam, shop, tut, store);
		shop.hamCTRL = ham; shop.gameCTRL = game;
		Shop(shop);
		tasks.hamCTRL = ham; tasks.gameCTRL = game;
		tut.gameCTRL = game; tut.camCTRL = cam; tut.hamCTRLl = ham;
		// The tutorial panel must exist before its 26 pages, since they are parented to it.
		tut.mainTutorial = Panel("tutorialManager.mainTutorial", tut.transform);
		tut.tuts = Objects(26, "tutorialManager.tuts", tut.mainTutorial.transform, false, true);
		tut.HideList = Objects(8, "tutorialManager.HideList", tut.transform, true, true);
		Online(leader, gift, backtory, game);
		MiniGames(mini, cam, game);
		// These GetComponent calls find something only because MiniGames, just above, added
		// waterManager and eggManager to the roots that Camera made.
		leader.waterCTRL = cam.waterGame.GetComponent<waterManager>();
		leader.eggCTRL = cam.eggGame.GetComponent<eggManager>();
		Parts(cam);
		// This runs after every explicit assignment above.
		FillBlanks(activeBlanks);
	}

	/// <summary>Panels whose texts must sit inside them are made before the blanks.</summary>
	static void Panels(hamburgerManager ham, gameManager game, tutorialManager tut, shopSlotManager shop, leaderManager leader, giftManager gift)
	{
		ham.uiOffer_Workers = Panel("hamburgerManager.uiOffer_Workers", ham.transform, true);
		ham.uiDayChange = Panel("hamburgerManager.uiDayChange", ham.transform);
		ham.rushPupup = Panel("hamburgerManager.rushPupup", ham.transform);
		ham.chooseWorkshop = Panel("hamburgerManager.chooseWorkshop", ham.transform);
		ham.chooseNewWorkshop = Panel("hamburgerManager.chooseNewWorkshop", ham.transform);
		// ham.taskPupUp holds the taskSlotManager on its panel, not the panel object itself.
		ham.taskPupUp = Panel("hamburgerManager.taskPupUp", ham.transform).AddComponent<taskSlotManager>();
		ham.uiShopResource = Panel("hamburgerManager.uiShopResource", ham.transform);
		shop.ShopPicker = Panel("shopSlotManager.ShopPicker", shop.transform);
		gift.giftWindow = Panel("giftManager.giftWindow", gift.transform);
		// getGiftWindow is nested inside giftWindow.
		gift.getGiftWindow = Panel("giftManager.getGiftWindow", gift.giftWindow.transform);
		leader.uiLeader = Panel("leaderManager.uiLeader", leader.transform);
	}

	static void Camera(camManager cam, gameManager game, hamburgerManager ham, minigames mini)
	{
		// The rig starts over the city, since x -140 is ViewX(0).
		GameObject root = Obj("CameraRoot", null, -140, 25, 6);
		GameObject eye = Obj("MainCamera", root.transform);
		// The MainCamera tag lets Camera.main find this camera.
		eye.tag = "MainCamera";
		cam.cam = eye.AddComponent<Camera>();
		eye.AddComponent<AudioListener>();
		cam.goCamera = eye;
		cam.goCameraRoot = root;
		cam.camTarget = Obj("camTarget").transform;
		cam.gameCTRL = game; cam.hamCTRL = ham; cam.MiniCTRL = mini;
		cam.internalAmbiance = Blanks<AudioClip>(3, "ambiance");
		// Fourteen limit boxes, one for each view from 0 to 13. The city's box spans x -160 to
		// -120 and y 20 to 30. View i spans ViewX(i) ± 5 and y 0 to 6; for example, view 4 gives x
		// 395 to 405.
		cam.camLimitMinFactory = new Vector2[14];
		cam.camLimitMaxFactory = new Vector2[14];
		cam.camLimitMinFactory[0] = new Vector2(-160, 20);
		cam.camLimitMaxFactory[0] = new Vector2(-120, 30);
		for (int i = 1; i < 14; i++)
		{
			cam.camLimitMinFactory[i] = new Vector2(ViewX(i) - 5, 0);
			cam.camLimitMaxFactory[i] = new Vector2(ViewX(i) + 5, 6);
		}
		// The roots minigame1 to minigame4 sit at x 5100, 5200, 5300 and 5400, far from the city
		// and the workshops.
		cam.minigames = Enumerable.Range(1, 4).Select(i => Obj("minigame" + i, null, 5000 + i * 100, 0, 0, false)).ToArray();
		cam.waterGame = Obj("waterGame", null, 6000, 0, 0, false);
		cam.eggGame = Obj("eggGame", null, 7000, 0, 0, false);

		// Tappable things in the city: tall boxes across the view, told apart by screen x.
		string[] tags = { "tBuy", "tSell", "tRes", "tSpecial", "tUnit" };
		// These are paired by index with tags. tUnit, at 640, lands on the city's centre.
		float[] screenX = { 200, 400, 880, 1080, 640 };
		for (int i = 0; i < tags.Length; i++)
		{
			// World x = -140 + (screen x - 640) / 100, so tBuy at 200 lands at -144.4 and tSell at
			// 400 at -142.4. Neighbouring boxes are at least 2 apart and each is 1.5 wide, so they
			// never overlap. Their height and depth of 400 let a ray at any screen y hit them.
			GameObject g = Obj("city." + tags[i], null, ViewX(0) + (screenX[i] - 640) * 0.01f, 0, 0);
			g.tag = tags[i];
			g.AddComponent<BoxCollider>().size = new Vector3(1.5f, 400, 400);
			if (tags[i] == "tUnit") g.AddComponent<Machin>();
		}
	}

	static void Game(gameManager game, hamburgerManager ham, TaskManager tasks)
	{
		game.hamCTRL = ham;
		game.taskCTRL = tasks;
		game.secureC = 300;
		// Thirty resource slots. Slots 21 to 28, one per workshop, start at 100 and match
		// secondResID = 20 + i in Factories.
		game.resources = new int[30];
		game.resources[0] = 91;
		game.resources[1] = 40;
		for (int i = 21; i <= 28; i++) game.resources[i] = 100;
		game.level = 1;
		game.levelprogress = 0;
		game.secureL = 5;
		game.secureLP = 0;
		game.CreatedLevel = 40;
		// Nine entries, indexed by workshop number, with slot 0 for the city.
		game.factoryWorkerMax = Enumerable.Repeat(5, Workshops + 1).ToArray();
		game.factoryWorkerCount = new int[Workshops + 1];
		game.female_name_string = Names.Female;
		game.male_name_string = Names.Male;
		game.family_name_string = Names.Family;
		game.factory_name = Names.Factories;
		game.factory_Insure_name = new[] { "بدون بیمه", "بیمه شده" };
		game.insure_name = new[] { "بدون بیمه", "بیمه عمر", "بیمه درمان", "بیمه کامل" };
		game.proff_name = new[] { "کارگر ساده", "کارگر ماهر", "استادکار", "سرکارگر" };
		game.dayName = Shaped("یکشنبه", "دوشنبه", "سه شنبه", "چهارشنبه", "پنجشنبه", "جمعه", "شنبه");
		game.talks = Shaped("چه روز خوبی!", "کار خوب پیش می رود", "خسته نباشید");
		game.avatars_male = Blanks<Sprite>(6, "avatar_m").ToList();
		game.avatars_female = Blanks<Sprite>(6, "avatar_f").ToList();
		game.factoryIcons = Blanks<Sprite>(Workshops + 1, "factoryIcon");
		game.sfx = Blanks<AudioClip>(13, "sfx");
		game.colors = new[] { Color.white, Color.red };
		game.locksList = Objects(8, "gameManager.locksList", game.transform, true, true);
		// These levels are paired by index with lockNames and with the eight locksList objects.
		int[] lockLevels = { 10, 12, 15, 35, 25, 25, 25, 40 };
		string[] lockNames = { "رستوران", "درمانگاه", "باشگاه", "سلمونی", "ذوب آهن", "دوچرخه سازی", "رنگرزی فلز", "گلخانه" };
		for (int i = 0; i < 8; i++)
		{
			lockManager lm = game.locksList[i].AddComponent<lockManager>();
			lm.startLevel = lockLevels[i];
			lm.nameFa = lockNames[i];
		}
		// One group per view from 0 to 13, matching the fourteen camera limits. The array literal
		// sits inside the lambda, so each group gets its own fourteen-value reward array. Each
		// group also gets thirty done flags, all false.
		game._freeTasks = Enumerable.Range(0, 14).Select(v => new gameManager.freeTasks
		{
			name = "view" + v,
			freeT = Names.FreeTasks,
			RewardfreeT = new[] { 50, 80, 20, 40, 100, 150, 500, 1000, 30, 30, 200, 30, 100, 400 },
			isdone = new bool[30]
		}).ToArray();
		game._forceTasks = Enumerable.Range(0, 14).Select(v => new gameManager.forceTasks
		{
			name = "view" + v,
			forceT = Names.ForceTasks,
			RewardfreeT = 300,
			isdone = new bool[30]
		}).ToArray();

		// Two male prefabs go into game.workerm, and a single female prefab goes into workerF.
		GameObject workerM = WorkerPrefab("worker_m", true), workerM2 = WorkerPrefab("worker_m2", true);
		game.workerm = new[] { workerM, workerM2 };
		game.workerF = WorkerPrefab("worker_f", false);

		// lookAtPoints has nine entries, with the city first at -140. The rest look-at points face
		// views 8 to 11, at x 800 to 1100. startTargets and baseTargets cover workshops 1 to 8 at
		// indices 0 to 7, lying 6 and 5 units left of each centre.
		game.lookAtPoints = Enumerable.Range(0, Workshops + 1).Select(i => Obj("lookAt" + i, null, ViewX(i), 1, -5).transform).ToArray();
		game.lookAtPointsRest = Enumerable.Range(0, 4).Select(i => Obj("lookAtRest" + i, null, ViewX(8 + i), 1, -5).transform).ToArray();
		game.startTargets = Enumerable.Range(1, Workshops).Select(i => Obj("startTarget" + i, null, ViewX(i) - 6, 0, 0).transform).ToArray();
		game.baseTargets = Enumerable.Range(1, Workshops).Select(i => Obj("baseTarget" + i, null, ViewX(i) - 5, 0, 0).transform).ToArray();
		// Left empty here; Factories fills indices 1 to 8.
		game.fireExtings = new fireManager[Workshops + 1];
	}

	static GameObject WorkerPrefab(string name, bool man)
	{
		GameObject g = Prefab(Obj(name));
		g.tag = "tWorker";
		// A 0.8 × 2 × 0.8 box centred 1 unit up, so it spans y 0 to 2 from the worker's feet.
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(0.8f, 2, 0.8f);
		box.center = new Vector3(0, 1, 0);
		worker w = g.AddComponent<worker>();
		w.agent = g.AddComponent<NavMeshAgent>();
		w.anim = g.AddComponent<Animator>();
		w.body = Obj("body", g.transform).transform;
		// The skin renderer gets an empty mesh.
		Obj("skin", w.body).AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
		w.isMan = man;
		w.clotes = Blanks<Material>(4, "clothes_m");
		w.clotesF = Blanks<Material>(4, "clothes_f");
		w.items = Objects(6, "item", g.transform, false);
		w.mentalBgSprite = Blanks<Sprite>(2, "mentalBg");
		w.mentalIconList = Blanks<Sprite>(11, "mentalIcon");
		w.restSprites = Blanks<Sprite>(3, "rest");
		w.extingParticle = Obj("extinguish", g.transform).AddComponent<ParticleSystem>();
		// The particle system does not play when a copy of the prefab wakes.
		w.extingParticle.playOnAwake = false;
		Obj("billboard", g.transform, 0, 2.2f, 0).AddComponent<uiBillboard>();
		return g;
	}

	static void Factories(gameManager game, hamburgerManager ham)
	{
		// Index 0 stays null; the loop fills slots 1 to 8.
		game.factories = new machinManager[Workshops + 1];
		// One flame prefab is shared by all 24 fire points.
		GameObject flame = Prefab(Obj("flame"));
		flame.AddComponent<ParticleSystem>().loop = true;
		List<firePoint> allFire = new List<firePoint>();
		for (int i = 1; i <= Workshops; i++)
		{
			float x = ViewX(i);
			GameObject g = Obj("factory" + i, null, x, 2, 0);
			g.tag = "tMachin";
			g.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			machinManager m = g.AddComponent<machinManager>();
			m.gameCTRL = game;
			// Workshop i is tagged with enum value i.
			m.thisworkshop = (enumClass.workingEnum)i;
			m.haveMini = i == 1 || i == 2 || i == 3 || i == 8;
			m.factoryShower.ProductPicker = Panel("factory" + i + ".ProductPicker", g.transform);
			UI("productPicker", m.factoryShower.ProductPicker.transform).AddComponent<Image>();
			m.factoryShower.gageLight = UI("factory" + i + ".gageLight", g.transform);
			m.factoryShower.gageLight.AddComponent<Image>();
			machinManager._uiClass u = m.uiClass;
			u.level = 1;
			u.stop = true;
			u.maximumRisk = 60;
			u.secondResID = 20 + i;
			u.currentworkshop = (enumClass.workingEnum)i;
			// Workshop 4 gets -3, workshops 5 and 6 get -1, and the rest get 0. The same
			// workshops, 4 to 6, start locked.
			u.ironResFixer = i == 4 ? -3 : i == 5 || i == 6 ? -1 : 0;
			u.isLocked = i >= 4 && i <= 6;
			u.gameCTRL = game;
			u.thisMachin = m;
			u.errorMessage = Shaped("بدون کارگر", "آماده برداشت", "مواد اولیه کافی نیست", "قفل");
			u.cityButtonLight = Panel("factory" + i + ".cityButtonLight", g.transform);
			game.factories[i] = m;

			for (int k = 0; k < WorkPointsPerWorkshop; k++)
			{
				// For workshop 1 (x 100) the points run from 96 to 104.1 in steps of 0.9. axis
				// alternates 1, -1, 1, ..., starting at k = 0.
				workingPoint wp = Add<workingPoint>("workPoint" + i + "." + k, null, x - 4 + k * 0.9f, 0, 0);
				wp.machinID = i;
				wp.axis = k % 2 == 0 ? 1 : -1;
			}
			// Four scare points at x - 4, x - 1.5, x + 1 and x + 3.5.
			for (int k = 0; k < 4; k++) Add<scaringPoint>("scarePoint" + i + "." + k, null, x - 4 + k * 2.5f, 0, -2).machinID = i;

			fireMan man = Add<fireMan>("fireman" + i, null, x + 6, 0, 0);
			// The fireman starts inactive, one unit right of his extinguisher at x + 5.
			man.gameObject.SetActive(false);
			man.gameCTRL = game;
			man.workshpIndex = i;
			man.agent = man.gameObject.AddComponent<NavMeshAgent>();
			man.anim = man.gameObject.AddComponent<Animator>();
			man.body = Obj("body", man.transform).transform;
			man.items = Objects(6, "item", man.transform, false);
			man.extingParticle = Obj("extinguish", man.transform).AddComponent<ParticleSystem>();
		man.extingParticle.loop = true;
			fireManager ext = Add<fireManager>("extinguisher" + i, null, x + 5, 0.5f, 0);
			ext.tag = "tExtinguisher";
			ext.gameObject.AddComponent<BoxCollider>();
			// The fireman and the extinguisher reference each other. The extinguisher is also
			// reachable from the workshop's UI and from game.fireExtings[i].
			ext.myFireman = man;
			man.fireExting = ext.transform;
			u.fireExtinguisher = ext;
			game.fireExtings[i] = ext;
			for (int k = 0; k < 3; k++)
			{
				// Three fire points at x - 3, x and x + 3. Each is listed with the extinguisher,
				// with the fireman and in allFire.
				firePoint fp = Add<firePoint>("firePoint" + i + "." + k, null, x - 3 + k * 3, 0, 1);
				fp.machinID = i;
				fp.flame = flame;
				ext.fp.Add(fp);
				man.fr.Add(fp);
				allFire.Add(fp);
			}
		}
		// Only workshop 1's three points go into totalfirePoints.
		game.totalfirePoints = allFire.Where(f => f.machinID == 1).ToList();
		RestRooms(game);
	}

	/// <summary>Rest rooms: restaurant (view 9), clinic (10) and gym (11), two places each; the gym has one
	/// for men and one for women. Their staff run the character helpers.</summary>
	static void RestRooms(gameManager game)
	{
		// Room ids 1 to 3 map to views 9 to 11; for example, the restaurant's places sit at x 899
		// and 901. In every room, place 0 is marked for men and place 1 is not.
		for (int id = 1; id <= 3; id++)
			for (int k = 0; k < 2; k++)
			{
				restPoint rp = Add<restPoint>("restPoint" + id + "." + k, null, ViewX(8 + id) - 1 + k * 2, 0, 0);
				rp.restID = id;
				rp.index = k;
				rp.isMan = k == 0;
			}
		// Each staff member stands 3 units right of the room centre, and its Animator lives on a
		// separate, unparented object.
		Add<ashpaz_ctrl>("cook", null, ViewX(9) + 3, 0, 0).anim = new GameObject("cook.anim").AddComponent<Animator>();
		Add<hospital_ctrl>("doctor", null, ViewX(10) + 3, 0, 0).anim = new GameObject("doctor.anim").AddComponent<Animator>();
		Add<club_ctrl>("coach", null, ViewX(11) + 3, 0, 0).anim = new GameObject("coach.anim").AddComponent<Animator>();
	}

	static void Hamburger(hamburgerManager ham, gameManager game, camManager cam, shopSlotManager shop, tutorialManager tut, GameHandler store)
	{
		ham.gameCTRL = game; ham.camCTRL = cam; ham.shopCTRL = shop; ham.tutCTRL = tut; ham.storeCTRL = store;
		// This is the same array as game.sfx, so both managers see the same clips.
		ham.sfx = game.sfx;
		ham.volumeIcon = Blanks<Sprite>(2, "volume");
		ham.sprHelps = Blanks<Sprite>(5, "help");
		ham.uiResource = Panel("hamburgerManager.uiResource", ham.transform);
		// Sixteen resource texts placed inside uiResource.
		ham.txtResources = Children<Text>(16, "hamburgerManager.txtResources", ham.uiResource.transform);
		ham.btnBuySpecials = Children<Button>(3, "hamburgerManager.btnBuySpecials", ham.transform);
		ham.uiConfirmRest_questions = Objects(4, "hamburgerManager.uiConfirmRest_questions", ham.transform, false, true);
		ham.spacialTiks = Objects(3, "hamburgerManager.spacialTiks", ham.transform, false, true);
		// These need chooseWorkshop and chooseNewWorkshop from Panels.
		ham.chooseJobButtons = JobButtons("hamburgerManager.chooseJobButtons", ham.chooseWorkshop.transform);
		ham.changeJobButtons = JobButtons("hamburgerManager.changeJobButtons", ham.chooseNewWorkshop.transform);

		GameObject pupup = Panel("hamburgerManager.workerPupup", ham.transform);
		// The big worker pop-up and the workerSlot prefab below each carry a workerSlotManager.
		// Only the pop-up's manager gets the buttons and locks.
		workerSlotManager big = pupup.AddComponent<workerSlotManager>();
		big.hamCTRL = ham; big.gameCTRL = game; big.camCTRL = cam;
		big.btn_insures = Children<Button>(4, "workerPupup.btn_insures", pupup.transform);
		big.btn_rests = Children<Button>(3, "workerPupup.btn_rests", pupup.transform);
		big.locks = Children<Image>(3, "workerPupup.locks", pupup.transform);
		ham.workerPupup = pupup;

		GameObject slot = Prefab(UI("workerSlot", null));
		slot.AddComponent<Image>();
		slot.AddComponent<workerSlotManager>().gameCTRL = game;
		ham.workerSlot = slot;
		GameObject offer = Prefab(UI("offerSlot", null));
		offer.AddComponent<Image>();
		offer.AddComponent<offerSlotManager>().gameCTRL = game;
		ham.offerSlot = offer;
		GameObject task = Prefab(UI("taskMiniSlot", null));
		task.AddComponent<Image>();
		task.AddComponent<Button>();
		task.AddComponent<taskSlotManager>().tik = Objects(1, "tik", task.transform, false);
		ham.taskMiniSlot = task;
		GameObject spawn = Prefab(Obj("part_Spawn"));
		spawn.AddComponent<ParticleSystem>();
		spawn.AddComponent<CFX_AutoDestructShuriken>();
		ham.part_Spawn = spawn;
		GameObject fireworks = Prefab(Obj("fireworks"));
		fireworks.AddComponent<CFX_ShurikenThreadFix>();
		fireworks.AddComponent<CFX_AutodestructWhenNoChildren>();
		// Three spark children under the fireworks prefab, each with a lifetime of 2.
		for (int k = 0; k < 3; k++)
		{
			GameObject spark = Obj("spark" + k, fireworks.transform);
			spark.AddComponent<ParticleSystem>().lifetime = 2;
			spark.AddComponent<CFX_AutoDestructShuriken>();
			spark.AddComponent<CFX_Demo_RandomDir>();
			spark.AddComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;
		}
		ham.fireworksObj = fireworks;
	}

	static Button[] JobButtons(string name, Transform parent)
	{
		// Nine buttons, with indices 0 to 8 matching the workshop numbers, each with a label child
		// and a lock child.
		return Enumerable.Range(0, Workshops + 1).Select(i =>
		{
			GameObject b = UI(name + i, parent);
			Label("label", b.transform);
			UI("lock", b.transform);
			return b.AddComponent<Button>();
		}).ToArray();
	}

	static void Shop(shopSlotManager shop)
	{
		shop.slot_anims = Children<Animator>(3, "shop.slotAnim", shop.transform);
		shop.slots_logo = Children<Image>(3, "shop.slotLogo", shop.transform);
		shop.txt_slots_count = Children<Text>(3, "shop.slotCount", shop.transform);
		shop.txt_slots_Price = Children<Text>(3, "shop.slotPrice", shop.transform);
		// The nine goods become res0 to res8. Each is sold in packs of 20, 50 or 100 for 30, 70 or
		// 130.
		string[] goods = { "چوب", "میخ", "چسب", "رنگ", "آهن", "زغال", "پیچ", "کارتن", "سوخت" };
		shop._res_slot = goods.Select((n, i) => new shopSlotManager.res_slot
		{
			name = "res" + i,
			namefa = n,
			icon = new Sprite { name = "res" + i },
			count = new[] { 20, 50, 100 },
			price = new[] { 30, 70, 130 }
		}).ToArray();
		// resIndex points into game.resources.
		shop._sellitems_config = new[]
		{
			new shopSlotManager.sellitems_config { name = "wood", namefa = "چوب", resIndex = 1, price = 10 },
			new shopSlotManager.sellitems_config { name = "chair", namefa = "صندلی", resIndex = 2, price = 50 },
			new shopSlotManager.sellitems_config { name = "dyedChair", namefa = "صندلی رنگی", resIndex = 3, price = 80 },
			new shopSlotManager.sellitems_config { name = "packed", namefa = "بسته", resIndex = 7, price = 120 },
		};
		shop.anim_road = Children<Animator>(2, "shop.road", shop.transform);
	}

	static void Online(leaderManager leader, giftManager gift, BacktoryManager backtory, gameManager game)
	{
		backtory.mainCTRL = game; backtory.giftCTRL = gift; backtory.leaderCTRL = leader;
		gift.backCTRL = backtory; gift.gameCTRL = game;
		gift.giftMessages = Shaped("لطفا صبر کنید", "کد اشتباه است", "ارتباط با سرور برقرار نشد", "این کد قبلا استفاده شده", "هدیه دریافت شد", "سکه");
		leader.gameCTRL = game; leader.backMan = backtory;
		// Seventy male and ten female profile pictures.
		leader.sprProfile_iconM = Blanks<Sprite>(70, "profile_m");
		leader.sprProfile_iconF = Blanks<Sprite>(10, "profile_f");
		// This is parented to uiLeader, so Panels must have run first.
		leader.board_profile_icon = UI("leaderManager.board_profile_icon", leader.uiLeader.transform).AddComponent<Button>();
		leader.board_profile_icon.gameObject.AddComponent<Image>();
		GameObject row = Prefab(UI("profileSlot", null));
		leaderSlot ls = row.AddComponent<leaderSlot>();
		ls.bg = row.AddComponent<Image>();
		leader.profileSlot = row;
		leader.SlotContent = UI("leaderManager.SlotContent", leader.uiLeader.transform).AddComponent<RectTransform>();
	}

	/// <summary>Parts used by the scene: Persian labels, the leaderboard sample JSON, the Spine character,
	/// the dye rail, sorting, billboards, the mesh follower and the effects.</summary>
	static void Parts(camManager cam)
	{
		GameObject title = UI("title", null);
		title.AddComponent<Text>().text = "کارخانه رویاها";
		title.AddComponent<faconverter>().txt = title.GetComponent<Text>();
		GameObject version = UI("version", null);
		version.AddComponent<Text>().text = "نسخه 1.4 برای اندروید";
		version.AddComponent<faconverter>().txt = version.GetComponent<Text>();
		esi json = Add<esi>("esi");
		// A fixed leaderboard reply, given to esi as its JSON input.
		json.input = "{\"ErrorCode\":0,\"HasError\":false,\"ErrorMessage\":\"\",\"Result\":{\"ObjFrm\":[{\"playerID\":7,\"played\":3,\"field1\":1200,\"rank\":1,\"playerName\":\"darya\"}],\"clm\":{\"columnNames\":[\"rank\",\"name\",\"score\"]}}}";

		Spine.Skeleton skeleton = new Spine.Skeleton();
		// Slot and bone order matters: the timelines below use boneIndex 1, which is the arm.
		skeleton.slots.Add(new Spine.Slot("hat"));
		skeleton.slots.Add(new Spine.Slot("body"));
		skeleton.bones.Add(new Spine.Bone(new Spine.BoneData("root")));
		skeleton.bones.Add(new Spine.Bone(new Spine.BoneData("arm")));
		// A one-second loop: the arm grows from 1 to 2 and leans from 0 to 30 degrees.
		Spine.Animation wave = new Spine.Animation { duration = 1 };
		// Frames are read three floats at a time: time, then x, then y. So each timeline of size 2
		// holds frames at 0 s and 1 s, and the shear frames change only x.
		wave.timelines.Add(new Spine.ScaleTimeline(2) { boneIndex = 1, frames = new float[] { 0, 1, 1, 1, 2, 2 } });
		wave.timelines.Add(new Spine.ShearTimeline(2) { boneIndex = 1, frames = new float[] { 0, 0, 0, 1, 30, 0 } });
		GameObject spine = Obj("spineWorker", null, ViewX(9) - 3, 0, 0);
		Spine.Unity.SkeletonAnimation player = spine.AddComponent<Spine.Unity.SkeletonAnimation>();
		player.skeleton = skeleton;
		player.animation = wave;
		ctrl hider = spine.AddComponent<ctrl>();
		hider.sk = player;
		hider.slots.Add("hat");

		dyeParticle_ctrl dye = Add<dyeParticle_ctrl>("dyeRail", null, ViewX(3), 0, 2);
		dye.partSystem = Obj("dyeParticles", dye.transform).AddComponent<ParticleSystem>();
		dye.partSystem.loop = true;
		dye.mat_dye_rail = new Material { name = "mat_dye_rail" };

		renque order = Add<renque>("armsAndBody", null, ViewX(1), 0, 2);
		order.lArm = Obj("lArm", order.transform).AddComponent<SpriteRenderer>();
		order.body = Obj("body", order.transform).AddComponent<SpriteRenderer>();
		order.rArm = Obj("rArm", order.transform).AddComponent<SpriteRenderer>();
		order.order1 = 1; order.order2 = 2; order.order3 = 3;

		getPoint follower = Add<getPoint>("meshFollower", null, ViewX(2), 0, 2);
		follower.SkinMesh = Obj("skin", follower.transform).AddComponent<SkinnedMeshRenderer>();
		// Thirty vertices on a line along z, from 0 to 0.29 in steps of 0.01.
		follower.SkinMesh.sharedMesh = new Mesh { vertices = Enumerable.Range(0, 30).Select(v => new Vector3(0, 0, v * 0.01f)).ToArray() };
		follower.part = Obj("part", follower.transform).transform;

		// cam.minigames[1] is the minigame2 root, at x 5200.
		Add<miniWorker>("miniWorker", cam.minigames[1].transform).anim = new GameObject("miniWorker.anim").AddComponent<Animator>();
		Add<CFX_AutoRotate>("gear", null, ViewX(1) + 2, 3, 1).rotation = new Vector3(0, 0, 90);
		// A demo camera 40 units above the city, turning about a centre point at the city's x.
		GameObject orbit = Obj("demoCamera", null, ViewX(0), 40, -10);
		orbit.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = Obj("cityCentre", null, ViewX(0), 0, 0).transform;
	}
}
