using UnityEngine;

/// <summary>
/// Builds the GamePlay scene's level and enemy. The scene sets the player, one placeholder per
/// level (levels 1 to 8) and the enemy placeholders.
/// </summary>
public class GameManager_Controller : MonoBehaviour
{
    public GameObject player;
    public GameObject[] levels;
    public GameObject[] enemies;
    GameObject currentLvl;
    Vector3 playerStartPosition;

    void Start()
    {
        playerStartPosition = player.transform.position;
        CreateNewLvl();
        if (PlayerPrefs.GetString("GameMode") == "FreeMode")
            CreateFreeModeEnemy();
        else
            CreateActionModeEnemy();
    }

    /// <summary>
    /// Removes the level shown and creates the new one: in action mode the stored
    /// "CurrentLevelNumber", in free mode, where no level is chosen, one picked at random.
    /// </summary>
    public void CreateNewLvl()
    {
        if (currentLvl != null)
            Destroy(currentLvl);
        if (PlayerPrefs.GetString("GameMode") == "FreeMode")
            currentLvl = Instantiate(levels[Random.Range(0, levels.Length)]);
        else
            currentLvl = Instantiate(levels[PlayerPrefs.GetInt("CurrentLevelNumber") - 1]);
    }

    public void CreateActionModeEnemy()
    {
        Instantiate(enemies[PlayerPrefs.GetInt("CurrentLevelNumber") - 1]);
    }

    public void CreateFreeModeEnemy()
    {
        Instantiate(enemies[Random.Range(0, enemies.Length)]);
    }

    public void ResetPlayerPosition()
    {
        player.transform.position = playerStartPosition;
    }
}
