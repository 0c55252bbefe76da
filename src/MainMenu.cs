using UnityEngine;

public class MainMenu : MonoBehaviour {
    public static MainMenu instance;
    /// <summary>
    /// One per character, indexed by selectedChar minus one.
    /// </summary>
    public MenuArea[] menuAreas;
    public MenuWindow menuWindow;

    void Awake(){
        instance = this;
    }

    /// <summary>
    /// Only the selected character's area is shown.
    /// </summary>
    public void Init(){
        for(int i = 0; i < menuAreas.Length; i++){
            menuAreas[i].gameObject.SetActive(i == Globals.playerStats.selectedChar - 1);
        }
    }

    public void Show(){
        menuWindow.Show(0f);
        DailyReward.instance.Show();
        CharacterInfo.instance.Refresh();
    }

    public void Hide(){
        menuWindow.Hide(0f);
        DailyReward.instance.Hide();
    }
}
