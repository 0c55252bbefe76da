using UnityEngine;

/// <summary>
/// Floats its object up and down while the effect plays; assigned marks a pooled one in use.
/// </summary>
public class RectTransformFloat : MonoBehaviour {
    public bool assigned;
    bool floating;
    float t;
    Vector3 startPosition;

    void Awake(){
        startPosition = transform.localPosition;
    }

    public void Resett(){
        floating = false;
        t = 0f;
        transform.localPosition = startPosition;
    }

    public void PlayEffect(bool _float){
        floating = _float;
    }

    void Update(){
        if(floating){
            t += Time.deltaTime;
            Vector3 position = startPosition;
            position.y += Mathf.Sin(t * 3f) * 5f;
            transform.localPosition = position;
        }
    }
}
