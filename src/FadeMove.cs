/*
 * Shows or hides its object at once, with nothing animated.
 */
using UnityEngine;

public class FadeMove : MonoBehaviour {

    public void Go(bool _show){
        gameObject.SetActive(_show);
    }
}
