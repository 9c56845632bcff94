using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class: the engine stand-in keeps its scene, PlayerPrefs and Time in static state.
public class Tests
{
	GameObject[] race;
	Health player, bot;
	RaceLogic logic;

	public Tests()
	{
		Application.LoadLevel("test");
		Time.timeScale = 1;
		RaceLogic.raceDataPrefab = new GameObject("raceData");
		race = Program.Race();
		logic = race[0].GetComponent<RaceLogic>();
		player = race[1].GetComponent<Health>();
		bot = race[2].GetComponent<Health>();
	}

	/// <summary>
	/// There is no frame loop, so each call is one frame of 0.02 seconds for one car only. Fifty
	/// calls make a second.
	/// </summary>
	void Frames(int count, GameObject car)
	{
		for (int i = 0; i < count; i++)
			Program.Send("Update", car);
	}

	[Fact]
	public void CamerasFollowTheirCar()
	{
		logic.VeniclWP = 1;
		Program.Send("Start", race);
		race[1].transform.position = new Vector3(0, 0, 1);
		race[2].transform.position = new Vector3(0, 0, 2);
		Program.Send("Update", race[4], race[5]);
		// The rig holding the three cars stands at the first rival's z of 2, while the player's
		// own camera follows the player at 1.
		Assert.Equal(2, race[4].transform.position.z);
		Assert.Equal(1, race[5].transform.position.z);
		// With CarFolNmb set to 3, moving the first rival to z 5 must leave the rig at 2.
		race[4].GetComponent<CarFollow1>().CarFolNmb = 3;
		race[2].transform.position = new Vector3(0, 0, 5);
		Program.Send("Update", race[4]);
		Assert.Equal(2, race[4].transform.position.z);
	}

	[Fact]
	public void ContactCostsAPointASecondAndTheDamageShows()
	{
		Program.Send("Start", race);
		bot.HealthCar = 31;
		// The two contacts and the 49 frames before the third contact, 0.98 seconds, cost one
		// point in all, from 31 to 30. Reaching 30 shows steam.
		race[2].SendMessage("OnTriggerEnter");
		race[2].SendMessage("OnTriggerEnter");
		Frames(49, race[2]);
		race[2].SendMessage("OnTriggerEnter");
		Assert.Equal(30, bot.HealthCar);
		Assert.True(bot.Steam.activeSelf);
		// Two more frames make 1.02 seconds since the first contact, so the next contact costs
		// another point, from 30 to 29.
		Frames(2, race[2]);
		race[2].SendMessage("OnTriggerEnter");
		Assert.Equal(29, bot.HealthCar);
		// At 15 smoke replaces steam. At 0 fire replaces smoke and the car's controller is
		// switched off.
		bot.HealthCar = 15;
		Frames(1, race[2]);
		Assert.True(bot.Smoke.activeSelf && !bot.Steam.activeSelf);
		bot.HealthCar = 0;
		Frames(1, race[2]);
		RCCCarControllerV2 controller = race[2].GetComponent<RCCCarControllerV2>();
		Assert.True(bot.Fire.activeSelf && !bot.Smoke.activeSelf && !controller.engineRunning && !controller.enabled);
	}

	[Fact]
	public void ABotsDeathCountsAKillAndPlaysTheSlowMotion()
	{
		// At level 2 a rival starts with 50 health after Start, as the assertion below shows.
		logic.LVLNMB = 2;
		Program.Send("Start", race);
		Assert.Equal(50, bot.HealthCar);
		bot.HealthCar = 0;
		// One Update and one fixed step after the bot's death count the kill and slow time to
		// between 0.3 and 0.4. The bot's Health is still attached at this point.
		Frames(1, race[2]);
		Program.Send("FixedUpdate", race[2]);
		Assert.Equal(1, player.DeathCar);
		Assert.InRange(Time.timeScale, 0.3f, 0.4f);
		Assert.Same(bot, race[2].GetComponent<Health>());
		// Forty more fixed steps and one Update bring the time scale back to 1, and the bot's
		// Health is removed by then.
		for (int i = 0; i < 40; i++)
			Program.Send("FixedUpdate", race[2]);
		Frames(1, race[2]);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(race[2].GetComponent<Health>());
	}

	[Fact]
	public void ThePlayerSeesTheHudAndLosesUnsavedAtZero()
	{
		Program.Send("Start", race);
		RaceLogic.raceId = "lost";
		player.DeathCar = 1;
		Frames(1, race[1]);
		// The HUD reads kills over Levelcars and copies the player's health, 100, to the slider.
		Assert.Equal("Rivals: 1/2", player.CarNumb.text);
		Assert.Equal(100, player.healthSlid.value);
		player.HealthCar = bot.HealthCar = 0;
		Frames(1, race[1]);
		// Record.Exception lets the test go on whatever the bot's frame throws. The checks below
		// cover only the panel, the fire and the saved values.
		Record.Exception(() => Frames(1, race[2]));
		Assert.True(logic.losePanel.activeSelf && bot.Fire.activeSelf);
		// A rival burning after the player has lost adds no kill, and nothing is saved under the
		// race id.
		Assert.Equal(1, player.DeathCar);
		Assert.Equal(0, PlayerPrefs.GetInt("lost"));
	}

	[Fact]
	public void TheLastRivalDestroyedWinsAndSavesOnce()
	{
		Program.Send("Start", race);
		RaceLogic.raceId = "won";
		player.DeathCar = 1;
		bot.HealthCar = 0;
		// The bot's frame runs first, so the player's frame sees the second of two kills. That
		// frame shows the win panel, stops time and saves 1.
		Program.Send("Update", race[2], race[1]);
		Assert.True(logic.winPanel.activeSelf && Time.timeScale == 0 && PlayerPrefs.GetInt("won") == 1);
		// A further frame must not reopen the panel, so the win is handled once.
		logic.winPanel.SetActive(false);
		Frames(1, race[1]);
		Assert.False(logic.winPanel.activeSelf);
	}

	[Fact]
	public void TheLevelSelectOpensTheSavedRacesAndTheNextInTwoRows()
	{
		PlayerPrefs.SetInt("race1", 1);
		SelectLevelInterface menu = Program.Menu();
		menu.gameObject.SendMessage("Start");
		RectTransform[] buttons = menu.contentPanel.GetComponentsInChildren<RectTransform>().Skip(1).ToArray();
		// With race1 saved, levels 1 and 2 are open and level 3 is closed, so it has no Text.
		Assert.Equal(new[] { "1", "2", null }, buttons.Select(b => b.GetComponent<Text>()?.text));
		// Buttons in a row are 150 apart from x 50, and the third starts a row 150 lower. The
		// content is 350 wide.
		Assert.Equal(new[] { new Vector2(50, 0), new Vector2(200, 0), new Vector2(50, -150) }, buttons.Select(b => b.anchoredPosition));
		Assert.Equal(350, menu.contentPanel.GetComponent<RectTransform>().sizeDelta.x);
	}

	[Fact]
	public void ALevelButtonLoadsItsRaceAndBackShowsThePreviousInterface()
	{
		PlayerPrefs.SetInt("race1", 1);
		SelectLevelInterface menu = Program.Menu();
		menu.gameObject.SendMessage("Start");
		// Closed buttons have no Button component, so index 1 is level 2's button.
		menu.contentPanel.GetComponentsInChildren<Button>()[1].onClick.Invoke();
		Assert.True(menu.loadingPanel.activeSelf && !menu.gameObject.activeSelf);
		Assert.Equal("race2", RaceLogic.raceId);
		Assert.Same(menu.levels[1].raceData, RaceLogic.raceDataPrefab);
		Assert.Equal("RaceCityScene", Application.loadedLevelName);
		// Loading cleared the scene, so a new race is built. Its Start instantiates the chosen
		// raceData, and the clone must be active and named with the Clone suffix.
		Program.Send("Start", Program.Race());
		Assert.NotNull(GameObject.Find("raceData2(Clone)"));

		menu.backBtnPressed();
		Assert.True(menu.previousInterface.activeSelf && !menu.gameObject.activeSelf);
	}
}
