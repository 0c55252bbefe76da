/*
 * Opens a watch-ad window for a Location and remembers that location. Hide closes the window and
 * calls the location's SetEventTrigger(false, 0.1f), so Show must run first.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ImpWatchAd : MonoBehaviour {
    public static ImpWatchAd instance;
    public MenuWindow watchAdWindow;
    Location location;

    void Awake(){
        instance = this;
    }

    public void Show(Location _location){
        SoundManager.instance.PlayUITapSound();
        location = _location;
        watchAdWindow.Show(0f);
    }

    public void Hide(){
        location.SetEventTrigger(false, 0.1f);
        watchAdWindow.Hide(0f);
    }
}
