using UnityEngine;

/// <summary>
/// Runs the race on the scene's object named raceLogic: puts in the race chosen in the level select
/// and shows the win or lose panel.
/// </summary>
public class RaceLogic : MonoBehaviour
{
	// Set by SelectLevelInterface before it loads the race's scene.
	public static GameObject raceDataPrefab;
	public static string raceId;
	public int VeniclWP;
	public int LVLNMB;
	public GameObject winPanel;
	public GameObject losePanel;

	void Start()
	{
		GameObject.Instantiate(raceDataPrefab);
	}

	public void RaceComplete()
	{
		// Saved as 1, so the level select opens this race and the one after it.
		PlayerPrefs.SetInt(raceId, 1);
		winPanel.SetActive(true);
	}

	public void Racelose()
	{
		losePanel.SetActive(true);
	}
}
