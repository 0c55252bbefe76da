using UnityEngine;
using System.Collections;

/// <summary>
/// Shows or hides its window after a delay; it sits on an object that stays active.
/// </summary>
public class MenuWindow : MonoBehaviour {
    public GameObject window;

    public void Show(float _delay){
        StartCoroutine(ShowHideCoroutine(true, _delay));
    }

    public void Hide(float _delay){
        StartCoroutine(ShowHideCoroutine(false, _delay));
    }

    IEnumerator ShowHideCoroutine(bool _show, float _delay){
        if(_delay > 0f){
            yield return new WaitForSeconds(_delay);
        }
        window.SetActive(_show);
    }
}
