/*
 * Shows the boss selection map, which is split into three maps of five bosses each. Start derives
 * the map index from GlobalState.lastBossKilled. Reload then sets the map sprite and rebuilds the
 * skull buttons from GlobalState.BossesOnMapForMapIndex. Each skull is named with its global boss
 * index, which SkullPressed parses back to move the selector and show the boss texts. The arrows
 * use the same Reload path, and Continue writes the selected index into
 * GlobalState.selectedBossIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapScreenController : MonoBehaviour
{
	/// <summary>
	/// The last map index. Every clamp on currentMapIndex uses this bound, so indices run 0 to 2.
	/// </summary>
	private const int KMAXMAPINDEX = 2;
	public Text bossNameText;
	public Image mapImage;
	public Image bossSelector;
	public Button leftArrow;
	public Button rightArrow;
	public CanvasGroup leftArrowGroup;
	public CanvasGroup rightArrowGroup;

	public Transform[] bossSpawnPoints;
	public Transform[] bossSpawnPointsMap1;
	public Transform[] bossSpawnPointsMap2;

	public Image bossTextImage;
	public Text bossText;
	public Button backButton;
	public Button continueButton;

	public MapBossState[] bossesState;
	public List<GameObject> bossesImagesOnMap;
	public int currentlySelectedBossIndex;

    public int currentMapIndex;

    /// <summary>
    /// True while SetupBosses rebuilds the skulls. The map arrows ignore presses while it is set.
    /// </summary>
    private bool settingUp;

    public Text backButtonText;
    public Text continueButtonText;

    // Use this for initialization
    public void Start()
    {
        // Integer division turns the next boss to fight into its map. With lastBossKilled 4, the
        // next boss is 5 and 5 / 5 = 1, so map 1 opens. With lastBossKilled -1, 0 / 5 = 0 opens
        // map 0. The result is capped at 2.
        currentMapIndex = Mathf.Min((GlobalState.sharedInstance.lastBossKilled + 1) / 5, KMAXMAPINDEX);
        Reload();
        Localize();
        AdManager.sharedInstance.ShowAd();
    }

    private void SetupBosses()
    {
        settingUp = true;
        // Skulls from the previously shown map are destroyed before the list is replaced, so
        // switching maps doesn't stack old buttons.
        if (bossesImagesOnMap != null && bossesImagesOnMap.Count > 0)
        {
            foreach (GameObject bossOnMap in bossesImagesOnMap)
            {
                Destroy(bossOnMap);
            }
        }

        bossesImagesOnMap = new List<GameObject>();
        Transform[] spawnPoints;
        // Any index other than 0 or 1 uses the third map's spawn points. The chosen array needs at
        // least as many points as there are boss states.
        if (currentMapIndex == 0)
        {
            spawnPoints = bossSpawnPoints;
        }
        else if (currentMapIndex == 1)
        {
            spawnPoints = bossSpawnPointsMap1;
        }
        else
        {
            spawnPoints = bossSpawnPointsMap2;
        }

        bossesState = GlobalState.sharedInstance.BossesOnMapForMapIndex(currentMapIndex);
        for (int i = 0; i < bossesState.Length; i++)
        {
            MapBossState imageBossState = bossesState[i];
            Transform spawnPoint = spawnPoints[i];
            if (imageBossState == MapBossState.Unlocked)
            {
                GameObject spawn = Instantiate(ResourceProvider.sharedInstance.mapSkull, spawnPoint.position, Quaternion.identity) as GameObject;
                spawn.GetComponent<Button>().onClick.AddListener(() => { SkullPressed(spawn); });
                // The name holds the global boss index, map * 5 + position; for example, map 2
                // position 3 is named 13. SkullPressed parses it with int.Parse, so it must stay a
                // plain integer.
                spawn.name = (currentMapIndex * 5 + i).ToString();
                spawn.transform.SetParent(mapImage.gameObject.transform);
                spawn.transform.localScale = Vector3.one;
                bossesImagesOnMap.Add(spawn);
            }
            else if (imageBossState == MapBossState.Defeated)
            {
                GameObject spawn = Instantiate(ResourceProvider.sharedInstance.mapSkullDefeated, spawnPoint.position, Quaternion.identity) as GameObject;
                spawn.transform.SetParent(mapImage.gameObject.transform);
                spawn.name = (currentMapIndex * 5 + i).ToString();
                spawn.GetComponent<Button>().onClick.AddListener(() => { SkullPressed(spawn); });
                spawn.transform.localScale = Vector3.one;
                bossesImagesOnMap.Add(spawn);
            }
            else if (imageBossState == MapBossState.Locked)
            {
                GameObject spawn = Instantiate(ResourceProvider.sharedInstance.mapSkullLocked, spawnPoint.position, Quaternion.identity) as GameObject;
                spawn.transform.SetParent(mapImage.gameObject.transform);
                spawn.name = (currentMapIndex * 5 + i).ToString();
                spawn.GetComponent<Button>().onClick.AddListener(() => { SkullPressed(spawn); });
                spawn.transform.localScale = Vector3.one;
                bossesImagesOnMap.Add(spawn);
            }
        }

        SetupSelector();
        SetupMapChangeSelectors();
        settingUp = false;
    }

    private void SkullPressed(GameObject sender)
    {
        var bossIndex = int.Parse(sender.name);
        // Turns the global index back into a position on the current map. For example, name 7 on
        // map 1 gives 7 - 5 = 2. On map 0 the names are below 5 and are used as they are.
        var imageIndex = bossIndex >= 5 ? bossIndex - (5 * currentMapIndex) : bossIndex;
        MapBossState status = bossesState[imageIndex];
        // Locked skulls can't be selected. The selector, the texts and currentlySelectedBossIndex
        // keep their previous values.
        if (status == MapBossState.Locked)
        {
            return;
        }
        bossSelector.transform.position = sender.transform.position;
        currentlySelectedBossIndex = bossIndex;
        InnerBoss boss = InnerBoss.BossAtIndex(bossIndex);
        bossNameText.text = boss.name;
        bossText.text = boss.longDescription;
    }

    public void ContinueButtonPressed()
    {
        GlobalState.sharedInstance.selectedBossIndex = currentlySelectedBossIndex;
    }

    public void NextMapButtonPressed()
    {
        if (settingUp || rightArrowGroup.alpha == 0)
        {
            return;
        }
        currentMapIndex = Mathf.Min(currentMapIndex + 1, KMAXMAPINDEX);
        Reload();
    }

    public void PreviousMapButtonPressed()
    {
        if (settingUp)
        {
            return;
        }
        // The previous-map button has no alpha check. On map 0 the clamp keeps the index at 0, and
        // the same map is rebuilt.
        currentMapIndex = Mathf.Max(currentMapIndex - 1, 0);
        Reload();
    }

    private void Reload()
    {
        switch (currentMapIndex)
        {
            case 0:
                mapImage.sprite = ResourceProvider.sharedInstance.map0;
                break;
            case 1:
                mapImage.sprite = ResourceProvider.sharedInstance.map1;
                break;
            case 2:
                mapImage.sprite = ResourceProvider.sharedInstance.map2;
                break;
            default:
                break;
        }
        SetupBosses();
    }

    public void SetupSelector()
    {
        if (GlobalState.sharedInstance.lastBossKilled + 1 >= 0)
        {
            // Preselects the skull of the next boss to fight, clamped to positions 0–4 of this
            // map. With lastBossKilled 6 on map 1, 7 - 5 = 2 picks the third skull. On map 0 the
            // same value clamps to 4, and on map 2 it clamps to 0. If that skull is locked, the
            // earlier selection stays.
            SkullPressed(bossesImagesOnMap[Mathf.Max(Mathf.Min(GlobalState.sharedInstance.lastBossKilled + 1 - (currentMapIndex * 5), 4), 0)]);
        }
        else {
            SkullPressed(bossesImagesOnMap[0]);
        }
    }

    private void SetupMapChangeSelectors()
    {
        // The right arrow appears once every boss up to the end of this map is beaten. For
        // example, on map 0 with lastBossKilled 4, 5 >= 5 holds. The arrow stays hidden on the
        // last map.
        if (GlobalState.sharedInstance.lastBossKilled + 1 >= (currentMapIndex + 1) * 5 && currentMapIndex != KMAXMAPINDEX)
        {
            // Only alpha changes, so a hidden arrow can still receive taps; NextMapButtonPressed
            // ignores them while the arrow is hidden.
            rightArrowGroup.alpha = 1;
        }
        else {
            rightArrowGroup.alpha = 0;
        }
        if (currentMapIndex > 0)
        {
            leftArrowGroup.alpha = 1;
        }
        else {
            leftArrowGroup.alpha = 0;
        }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // On Android and Windows Phone 8, both the back (Escape) and Menu keys return to
                // the main menu.
                LevelManager.sharedInstance.LoadMainMenuScene();
            }
            else if (Input.GetKeyDown(KeyCode.Menu))
            {
                LevelManager.sharedInstance.LoadMainMenuScene();
            }
        }
    }

    private void Localize()
    {
        Font font = ResourceProvider.sharedInstance.LocalizedFont();
        bossNameText.font = font;
        bossText.font = font;
        backButtonText.font = font;
        continueButtonText.font = font;

        backButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Map.Back");
        continueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Map.Continue");
    }
}
