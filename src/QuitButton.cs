/*
 * Closes the application through Application.Quit when the button is clicked.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {

    void OnClick () {
        Application.Quit();
    }
}
