/*
 * Forwards scene changes to LevelManager.sharedInstance through parameterless public methods.
 * RetryGameplay picks the tutorial scene when tutorialMode is set and the gameplay scene
 * otherwise.
 */
using UnityEngine;

public class SmallHandler : MonoBehaviour
  {
  public void LoadSpellsScene() {
      LevelManager.sharedInstance.LoadSpellsScene();
  }

  /// <summary>
  /// The scene is chosen from the global tutorialMode flag as it stands at the time of the call.
  /// </summary>
  public void RetryGameplay() {
    if (GlobalState.sharedInstance.tutorialMode) {
      LoadTutorialScene();
    } else {
      LoadGameplayScene();
    }
  }

  public void LoadTalentsScene() {
      LevelManager.sharedInstance.LoadTalentsScene ();
    }

  public void LoadGameplayScene() {
    LevelManager.sharedInstance.LoadGameplayScene();
  }

  public void LoadTutorialScene() {
    LevelManager.sharedInstance.LoadTutorialScene();
  }

  public void LoadMapScreen() {
    LevelManager.sharedInstance.LoadMapScene();
  }

  public void LoadMainMenuScreen() {
    LevelManager.sharedInstance.LoadMainMenuScene();
  }
}
