/*
 * Each click toggles the controls view by playing one camera clip forward to show it and backward
 * to hide it. The flag records which direction ran last, so the next click picks the other.
 */
using UnityEngine;
using System.Collections;

public class MenuControls : MonoBehaviour {

    public string showControlsAnimName;

    private Animation _cameraAnim;
    private bool mIsShowingControls = false;

    // Use this for initialization
    void Start () {
        _cameraAnim = Camera.main.GetComponent<Animation>();
    }

    void OnClick() {
       if (mIsShowingControls) {
            StartCoroutine(HideControls());
       } else {
            StartCoroutine(ShowControls());
       }
    }

    IEnumerator ShowControls() {
        _cameraAnim[showControlsAnimName].speed = 1;
        _cameraAnim.Play(showControlsAnimName);
        mIsShowingControls = true;
        yield return null;
    }

    IEnumerator HideControls() {
        _cameraAnim[showControlsAnimName].speed = -1;
        // Played backward from time 0, the clip would end at once; jumping to its end lets the
        // reverse run in full. If a forward run is still going, the reverse starts from its
        // current point.
        if (_cameraAnim[showControlsAnimName].normalizedTime == 0) {
            _cameraAnim[showControlsAnimName].normalizedTime = 1.0f;
        }
        _cameraAnim.Play(showControlsAnimName);
        mIsShowingControls = false;
        yield return null;
    }
}
