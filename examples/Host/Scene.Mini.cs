/*
 * The mini-games' part of scene sn1: the timber rails, the production pool, colour mixing, the car
 * puzzle, the egg toss and the water game, laid out so that a round can be played on typed input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	static void MiniGames(minigames mini, camManager cam, gameManager game)
	{
		mini.camCTRL = cam;
		mini.gameCTRL = game;
		mini.workProgress = new int[4];
		mini.workerXp = new[] { 20, 20, 20, 20 };
		mini.productCount = new int[4];
		mini.Anim_wokers = Children<Animator>(4, "minigames.worker", cam.minigames[1].transform);
		mini.workerGages = Children<Image>(4, "minigames.gage", cam.minigames[1].transform);
		mini.product = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject p = UI("minigames.product" + i, cam.minigames[1].transform);
			p.AddComponent<Image>().enabled = false;
			return (RectTransform)p.transform;
		}).ToArray();
		mini.product_list = new GameObject[40];
		mini.btn_harvest = Objects(4, "minigames.btn_harvest", cam.minigames[1].transform, false, true);
		mini.hintActivator = UI("minigames.hintActivator", cam.minigames[2].transform);
		mini.hintActivator.AddComponent<Button>();
		mini.btn_go = UI("minigames.btn_go", cam.minigames[2].transform);
		mini.btn_go.AddComponent<Button>();
		mini.furnitures = Blanks<Sprite>(4, "furniture");
		mini.cars = Blanks<Sprite>(7, "car");
		mini.levels = new[] { "0*2*H*2#3*0*V*3", "0*2*H*2#2*1*V*2#4*0*V*3", "1*2*H*2#3*1*V*2#0*0*V*2" };
	}
}
