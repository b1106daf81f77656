/*
 * Opens url in a new browser window through JavaScript, doubling backslashes before escaping
 * single quotes.
 */
using UnityEngine;

public class ButtonURL : MonoBehaviour {

    public string url;

	void OnClick () {
        string safeUrl = url == null ? "" : url.Replace("\\", "\\\\").Replace("'", "\\'");
	   Application.ExternalEval("window.open('" + safeUrl + "')"); 
	}

}
