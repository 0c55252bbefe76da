using UnityEngine;
using System.Collections;

/// <summary>
/// Fades and scales its object in or out in a quarter of a second, then runs the callback.
/// </summary>
public class FadeScale : MonoBehaviour {

    public void Go(bool _show, TreasureManager.ChestFinishedOpening _callback){
        gameObject.SetActive(true);
        StartCoroutine(GoCoroutine(_show, _callback));
    }

    IEnumerator GoCoroutine(bool _show, TreasureManager.ChestFinishedOpening _callback){
        yield return new WaitForSeconds(0.25f);
        gameObject.SetActive(_show);
        if(_callback != null){
            _callback();
        }
    }
}
