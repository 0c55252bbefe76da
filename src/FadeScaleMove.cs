using UnityEngine;

/// <summary>
/// A FadeScale that also moves its object to _offset from its parent.
/// </summary>
public class FadeScaleMove : FadeScale {

    public void Go(bool _show, Vector2 _offset, TreasureManager.ChestFinishedOpening _callback){
        transform.localPosition = _offset;
        Go(_show, _callback);
    }
}
