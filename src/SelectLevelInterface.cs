/*
 * Builds the level-select buttons from levels and saved PlayerPrefs progress, placing them in two
 * rows and widening the content panel to fit. Unlocked levels get a click handler that passes the
 * level's race data to RaceLogic and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelInterface : MonoBehaviour
{
  public GameObject previousInterface;
  public GameObject contentPanel;
  public GameObject openedLevelButton;
  public GameObject closedLevelButton;
  public GameObject loadingPanel;
  public sLevelData[] levels;

  private void Start()
  {
    int maxCount = 0;
    int currentPoint = 50;
    int buttonYPoint = 0;
    int levelLimit = Mathf.RoundToInt(levels.Length / 2f);
    int currentLevelToOpen = 0;

    for (int i = 0; i < levels.Length; i++)
    {
      if (PlayerPrefs.GetInt(levels[i].raceId, 0) != 0)
      {
        // Ends as the index after the last level with a saved value, e.g. levels 0 and 1 saved
        // gives 2, so level 2 also opens.
        currentLevelToOpen = i + 1;
      }
    }
    for (int i = 0; i < levels.Length; i++)
    {
      GameObject currentButtonObject = null;
      if (PlayerPrefs.GetInt(levels[i].raceId, 0) == 1 || currentLevelToOpen == i)
      {
        // Open
        currentButtonObject = GameObject.Instantiate(openedLevelButton);
        // Copies i so each listener keeps its own index, not the loop's final value.
        int levelId = i;
        currentButtonObject.GetComponent<Button>().onClick.AddListener(() => levelBtnPressed(levelId));
        Text levelText = currentButtonObject.GetComponentInChildren<Text>();
        levelText.text = (i + 1).ToString();
      }
      else
      {
        // Close
        currentButtonObject = GameObject.Instantiate(closedLevelButton);
      }
      currentButtonObject.transform.SetParent(contentPanel.transform, false);
      // With 6 levels, indices 0 to 2 sit at x 50, 200 and 350, and index 3 starts a second row at
      // y -150.
      if (i == levelLimit)
      {
        buttonYPoint = -150;
        currentPoint = 50;
      }

      RectTransform currentButtonTransform = currentButtonObject.GetComponent<RectTransform>();
      currentButtonTransform.anchoredPosition = new Vector2(currentPoint, buttonYPoint);
      currentPoint += 150;
      if (maxCount < currentPoint)
      {
        // Holds the largest next x position, so 6 levels give a content width of 500.
        maxCount = currentPoint;
      }
    }
    RectTransform contentRect = contentPanel.GetComponent<RectTransform>();
    contentRect.sizeDelta = new Vector2(maxCount, contentRect.sizeDelta.y);
    loadingPanel.SetActive(false);
  }
  public void backBtnPressed()
  {
    gameObject.SetActive(false);
    previousInterface.SetActive(true);
  }

  public void levelBtnPressed(int levelId)
  {
    loadingPanel.SetActive(true);
    gameObject.SetActive(false);
    // These static fields are set before loading so the new scene can read them.
    RaceLogic.raceDataPrefab = levels[levelId].raceData;
    RaceLogic.raceId = levels[levelId].raceId;
    Application.LoadLevel(levels[levelId].scene_name);
  }

  [System.Serializable]
  public class sLevelData
  {
    public GameObject raceData;
    public string raceId;
    public string scene_name = "RaceCityScene";
  }
}
