using UnityEngine;

/// <summary>
/// Moves its object to onScreenPos, or off the screen, where it is not active.
/// </summary>
public class MenuMoveTo : MonoBehaviour {
    public Vector2 onScreenPos;

    public void Go(bool _onScreen){
        transform.localPosition = onScreenPos;
        gameObject.SetActive(_onScreen);
    }
}
