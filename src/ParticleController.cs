/*
 * Plays the particle system after moving its object to the given position.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour {
    public ParticleSystem ps;

    public void PlayPS(Vector3 _position){
        transform.position = _position;
        ps.Play();
    }

    public void StopPS(){
        ps.Stop();
    }
}
