/*
 * Sets up one row of the dungeon selection list as playable or locked, and starts the chosen
 * dungeon when its button is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonsListItem : MonoBehaviour {

    public int index
    {
        get { return _index; }
        set {_index = value;}
    }
    public bool locked
    {
        get { return _locked ; }
        set { _locked = value; }
    }

    public RectTransform rt;
    public Image itemImage;
    public Image leftImage;
    public Image rightImage;
    public Text text;
    public Button button;
    private int _index;
    private bool _locked;

    public void Init (int __index) {
        // Stores a one-based number: Init(0) makes Dungeon 1.
        index = __index + 1;
        locked = false;
        // Rows stack downward by itemHeight. With a height of 100, index 1 sits at y -75 and index
        // 2 at -175.
        rt.localPosition = new Vector2(0, -index*SelectDungeon.instance.itemHeight + SelectDungeon.instance.itemHeight*0.25f);
        text.text = string.Format("Dungeon {0}", Helpers.NumberToString(index));
        leftImage.gameObject.SetActive(false);
        rightImage.gameObject.SetActive(false);

        itemImage.color = Color.white;
        button.interactable = true;
    }

    public void InitAsLocked(int __index){
        index = __index + 1;
        locked = true;
        rt.localPosition = new Vector2(0, -index*SelectDungeon.instance.itemHeight + SelectDungeon.instance.itemHeight*0.25f);
        text.text = string.Format("Locked");
        leftImage.gameObject.SetActive(true);
        rightImage.gameObject.SetActive(true);

        // Locked rows are greyed out, show the side images, and have their button disabled.
        itemImage.color = Color.grey;
        button.interactable = false;
    }

	/// <summary>
	/// Hides the selection window and starts the game with the one-based index.
	/// </summary>
	public void GoPlay(){
        SelectDungeon.instance.menuWindow.Hide(0f);
        GameManager.instance.StartGame(index);
    }
}
