// Plays the engine's part: builds the level select and the race it loads, and sends the scripts their
// messages as Unity would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static void Main()
	{
		// Nothing is saved in PlayerPrefs at this point, and the click below goes to the first
		// Button found under the content panel. GetComponentsInChildren lists the panel's own
		// components first and then its children in scene order, so this is the first opened
		// level's button.
		SelectLevelInterface menu = ShowMenu();
		// The click runs the listeners the level select added in Start. The level-select test
		// shows a click setting RaceLogic.raceId and raceDataPrefab and loading RaceCityScene.
		// LoadLevel clears the scene list, but the menu objects stay reachable through the
		// references held here.
		menu.contentPanel.GetComponentInChildren<Button>().onClick.Invoke();
		Console.WriteLine("Loaded " + Application.loadedLevelName + " for " + RaceLogic.raceId + ", loading shown: " + menu.loadingPanel.activeSelf);

		// The race is built after the load, so its objects land in the newly cleared scene. Awake
		// is sent to all six objects before any gets Start, in array order, as Unity does.
		// RaceLogic.Start instantiates the prefab the click stored, so skipping the click would
		// leave it null and make Instantiate throw.
		GameObject[] race = Race();
		Send("Awake", race);
		Send("Start", race);
		RaceLogic logic = race[0].GetComponent<RaceLogic>();
		Health player = race[1].GetComponent<Health>();
		Health[] rivals = { race[2].GetComponent<Health>(), race[3].GetComponent<Health>() };
		// Each pass plays one frame, for at most 10000 frames, and ends as soon as either panel is
		// shown.
		for (int f = 0; f < 10000 && !logic.winPanel.activeSelf && !logic.losePanel.activeSelf; f++)
		{
			// A time scale of zero runs no fixed steps, as in Unity.
			if (Time.timeScale > 0)
				Send("FixedUpdate", race);
			// The player's car rams the first rival that is not burning.
			Health rival = rivals.FirstOrDefault(r => !r.Fire.activeSelf);
			if (rival != null)
			{
				// Both sides get OnTriggerEnter, each with the other car's Collider, as Unity
				// reports a trigger contact to both objects.
				race[1].SendMessage("OnTriggerEnter", rival.GetComponent<Collider>());
				rival.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
			}
			Send("Update", race);
			// The player moves one unit along z per frame, so the camera rigs have a moving target
			// to report.
			player.transform.position = new Vector3(0, 0, f);
			// Prints every 10th frame while the time scale is below 1 and every 500th otherwise.
			// At normal speed frames 0, 500 and 1000 print. During slow motion frame 510 prints as
			// well.
			if (f % (Time.timeScale < 1 ? 10 : 500) == 0)
				Console.WriteLine("Frame " + f + ": " + player.CarNumb.text + ", health " + player.healthSlid.value + ", rivals "
					+ string.Join(" ", rivals.Select(r => r.HealthCar + (r.Fire.activeSelf ? " fire" : r.Smoke.activeSelf ? " smoke" : r.Steam.activeSelf ? " steam" : "")))
					+ ", time scale " + Time.timeScale + ", cameras at z " + race[4].transform.position.z + " " + race[5].transform.position.z);
		}
		// If the frame limit is reached with neither panel shown, this prints Lost.
		Console.WriteLine(logic.winPanel.activeSelf ? "Won" : "Lost");
		// Loading clears the scene, but PlayerPrefs keeps the saved race in memory. The rebuilt
		// level select therefore lists opened levels from what was saved during the race.
		Application.LoadLevel("MenuScene");
		ShowMenu();
	}

	static SelectLevelInterface ShowMenu()
	{
		SelectLevelInterface menu = Menu();
		menu.gameObject.SendMessage("Start");
		// Skip(1) drops the content panel's own RectTransform, which comes first in the list. Only
		// opened buttons carry a Text, so a missing one prints closed.
		foreach (RectTransform button in menu.contentPanel.GetComponentsInChildren<RectTransform>().Skip(1))
			Console.WriteLine("Level " + (button.GetComponent<Text>()?.text ?? "closed") + " at " + button.anchoredPosition.x + ", " + button.anchoredPosition.y);
		Console.WriteLine("Content width " + menu.contentPanel.GetComponent<RectTransform>().sizeDelta.x);
		return menu;
	}

	/// <summary>
	/// Objects receive the message in argument order, which is how callers order messages between
	/// objects.
	/// </summary>
	public static void Send(string message, params GameObject[] objects)
	{
		foreach (GameObject o in objects)
			o.SendMessage(message);
	}

	public static SelectLevelInterface Menu()
	{
		// The templates differ on purpose. The opened button has a RectTransform, Button and Text,
		// while the closed one has only a RectTransform. The tests tell opened from closed by the
		// Text alone.
		SelectLevelInterface menu = new GameObject("menu").AddComponent<SelectLevelInterface>();
		menu.previousInterface = new GameObject("mainMenu");
		// Starts hidden so that the back button's effect on it can be seen.
		menu.previousInterface.SetActive(false);
		menu.contentPanel = new GameObject("content");
		menu.contentPanel.AddComponent<RectTransform>();
		menu.openedLevelButton = new GameObject("opened");
		menu.openedLevelButton.AddComponent<RectTransform>();
		menu.openedLevelButton.AddComponent<Button>();
		menu.openedLevelButton.AddComponent<Text>();
		menu.closedLevelButton = new GameObject("closed");
		menu.closedLevelButton.AddComponent<RectTransform>();
		menu.loadingPanel = new GameObject("loading");
		// Three levels with ids race1 to race3, each with its own raceData object, so a test can
		// check which one was handed to RaceLogic.
		menu.levels = new SelectLevelInterface.sLevelData[3];
		for (int i = 0; i < 3; i++)
			menu.levels[i] = new SelectLevelInterface.sLevelData { raceId = "race" + (i + 1), raceData = new GameObject("raceData" + (i + 1)) };
		return menu;
	}

	// raceLogic, the player's car, two rivals and two camera rigs.
	public static GameObject[] Race()
	{
		RaceLogic logic = new GameObject("raceLogic").AddComponent<RaceLogic>();
		logic.LVLNMB = 1;
		logic.winPanel = new GameObject("win");
		logic.winPanel.SetActive(false);
		logic.losePanel = new GameObject("lose");
		logic.losePanel.SetActive(false);
		CarFollow1 rig = new GameObject("raceCamera").AddComponent<CarFollow1>();
		rig.Car1 = Car("Muscle", true);
		rig.Car2 = Car("Rival1", false);
		rig.Car3 = Car("Rival2", false);
		CarFollow follow = new GameObject("playerCamera").AddComponent<CarFollow>();
		follow.Car = rig.Car1;
		// The order is fixed: Main and the tests read 0 as raceLogic, 1 as the player, 2 and 3 as
		// the rivals, and 4 and 5 as the camera rigs.
		return new[] { logic.gameObject, rig.Car1, rig.Car2, rig.Car3, rig.gameObject, follow.gameObject };
	}

	/// <summary>
	/// Every car gets the components Health reads. Steam and smoke are set to show at health 30 and
	/// 15, as the contact test checks. Only the player gets a starting health, a velocity and the
	/// HUD, so a rival's slider and text stay null.
	/// </summary>
	public static GameObject Car(string name, bool player)
	{
		GameObject car = new GameObject(name);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<RCCCarControllerV2>();
		Health health = car.AddComponent<Health>();
		health.Steam = new GameObject("Steam");
		health.Smoke = new GameObject("Smoke");
		health.Fire = new GameObject("Fire");
		health.SteamDamag = 30;
		health.SmokeDamag = 15;
		health.Player = player;
		health.Bot = !player;
		if (player)
		{
			// Slow enough for the slow motion after a kill.
			car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
			health.HealthCar = 100;
			health.healthSlid = new GameObject("healthBar").AddComponent<Slider>();
			health.CarNumb = new GameObject("rivals").AddComponent<Text>();
			// Two rivals, so the HUD reads as kills out of 2.
			health.Levelcars = 2;
		}
		return car;
	}
}
