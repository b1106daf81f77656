/*
 * A chain holding a mine. A hit from a Bullet- or Blowup-tagged object breaks it: its animator's
 * collider is turned off, the break animation plays and the attached mine is unlinked from its
 * float.
 */
using UnityEngine;

public class UWMineChain : GameEntity {
    public Explosive mineOrb;
    tk2dSpriteAnimator _mainAnim;
    // Use this for initialization
    
    void Awake () {
        _mainAnim = GetComponentInChildren<tk2dSpriteAnimator>();
        // Called after caching the animator so the GameEntity base setup still runs.
        base.Awake();
    }

    void OnCollisionEnter(Collision collision) {
        switch (collision.gameObject.tag) {
            case "Bullet": Break();
                break;
            case "Blowup": Break();
                break;
        }
    }

    void Break () {
        _mainAnim.collider.enabled = false;
        _mainAnim.Play();
        mineOrb.UnlinkFloat();
    }
}
