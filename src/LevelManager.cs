/*
 * Loads scenes by name and picks the music after each load: combat music in build index 2 and the
 * theme elsewhere. The first instance survives scene changes. It sets GlobalState's tutorialMode
 * before the gameplay and tutorial loads.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    public static LevelManager sharedInstance;
    public GlobalState globalState;

    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
            DontDestroyOnLoad(gameObject);
            globalState = GlobalState.sharedInstance;
        }
        else
        {
            Destroy(this);
        }
    }

    public void LoadTalentsScene()
    {
        Application.LoadLevel("TalentsScene");
    }

    public void LoadMapScene()
    {
        Application.LoadLevel("MapScene");
    }

    public void LoadSpellsScene()
    {
        Application.LoadLevel("Spellbook");
    }

    public void LoadGameplayScene()
    {
        // Gameplay goes through LoadingScene, while the tutorial loads main directly.
        GlobalState.sharedInstance.tutorialMode = false;
        Application.LoadLevel("LoadingScene");
    }

    public void LoadTutorialScene()
    {
        GlobalState.sharedInstance.tutorialMode = true;
        Application.LoadLevel("main");
    }

    public void LoadMainMenuScene()
    {
        Application.LoadLevel("MainMenu");
    }

    public void OnDestroy()
    {
    }

    public void OnLevelWasLoaded(int index)
    {
        if (index == 2)
        {
            SoundManager.sharedInstance.PlayCombat();
        }
        else { SoundManager.sharedInstance.PlayTheme(); }

        // Build index 5 triggers a load of main after 0.01 s. Invoke defers that load out of this
        // callback to a later frame.
        if(index == 5)
        {
            Invoke("LoadGameplaySceneWithoutLoading", 0.01f);
        }
    }

    public void LoadGameplaySceneWithoutLoading()
    {
        Application.LoadLevel("main");
    }
}
