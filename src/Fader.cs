/*
 * Fades an Image's alpha between zero and a target over a set time, then runs a callback. Go
 * records the fade and enables Update, which lerps alpha each frame. Once t reaches 1, the next
 * frame disables the component, hides the object if it faded out, and calls the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour {
    public delegate void onFaderFinishedFadeIn();
    
    float startAlpha;
    float alpha;
    float endAlpha;
    float t;
    float dur;
    Image fader;
    Color col;

    GameManager.ScreenFadeFinished callback;
    
    bool finished = false;

    /// <summary>
    /// Caches the image colour once; later fades change only its alpha, so the RGB set on the Image
    /// is kept.
    /// </summary>
    void Awake(){
        fader = GetComponent<Image>();
        col = fader.color;
        gameObject.SetActive(false);
    }

    public void Go(bool _fadeIn, float _targetAlpha, float _duration, GameManager.ScreenFadeFinished _runWhenFinished) {
        callback = _runWhenFinished;

        if(_fadeIn){
            startAlpha = alpha = 0f;
            endAlpha = _targetAlpha;
        }
        else{
            startAlpha = alpha = _targetAlpha;
            endAlpha = 0f;
        }

        dur = _duration;
        
        col.a = alpha;
        fader.color = col;
        
        if(!gameObject.activeSelf){
            gameObject.SetActive(true);
        }

        if(!fader.enabled){
            fader.enabled = true;
        }
        
        t = 0f;
        finished = false;

        enabled = true;
    }

	void Update () {
        if(finished){
            enabled = false;
            if(endAlpha == 0f){
                fader.enabled = false;
                gameObject.SetActive(false);
            }
            
            if(callback != null){
                callback();
            }
        }
        else{
            alpha = Mathf.Lerp(startAlpha, endAlpha, t);
            col.a = alpha;
            fader.color = col;
            // t advances as a fraction of the duration. With dur 0.5 at 60 fps it grows by about
            // 0.033 per frame and finishes in about 30 frames.
            t += Time.deltaTime / dur;
            if(t >= 1f){
                col.a = endAlpha;
                fader.color = col;
                finished = true;
            }
        }
	}

    public void BlockInput(){
        col.a = 0f;
        fader.enabled = true;
        gameObject.SetActive(true);
    }

    public void UnblockInput(){
        col.a = 0f;
        fader.enabled = false;
        gameObject.SetActive(false);
    }
}
