using UnityEngine;

public class TextManager : MonoBehaviour {

    private const string NAME = "UILabel";

    public UIPanel textPanel;
    public UIFont defaultFont;
    
    private static TextManager instance;
    /// <summary>
    /// Pooled labels are told apart by this name; all are created up front in Awake.
    /// </summary>
    private ObjectPool<UILabel> mLabelPool = new ObjectPool<UILabel>(NAME);
	/// <summary>
	/// Only 20 labels are made; what Get does when all are in use depends on ObjectPool.
	/// </summary>
	private int _stringPoolSize = 20;
	
	// Use this for initialization
	void Awake () {
        if (instance == null) {
            instance = this;
            
            for (int i = 0; i < _stringPoolSize; i++) {
                GameObject labelChild = NGUITools.AddChild(textPanel.gameObject);
                labelChild.name = NAME;
                UILabel uiLabel = labelChild.AddComponent<UILabel>();
                uiLabel.bitmapFont = defaultFont;
            
                mLabelPool.Add(uiLabel);
                labelChild.SetActive(false);
            }
        } else {
            // A second manager is only logged and stays unused, because all static calls go
            // through the first.
            Debug.LogError("Can't instantiate two TextManagers!");
        }
        
	}
    
    void Update() {
        // Pool housekeeping runs every frame through ObjectPool.Update.
        mLabelPool.Update();
    }
    
    /// <summary>
    /// Displays a Text on a world point (through the UI camera)
    /// </summary>
    /// <param name="text">Text to display</param>
    /// <param name="font">Text font</param>
    /// <param name="color">Text color</param>
    /// <param name="uiWorldPosition">Text position in world space, viewed by the UI camera</param>
    /// <returns>
    /// The UILabel.
    /// </returns>
    public static UILabel DisplayText(string text, UIFont font, Color color, Vector3 uiWorldPosition) {
        UILabel uiLabel = instance.mLabelPool.Get();
        // A literal backslash followed by n in the text becomes a real line break.
        uiLabel.text = text.Replace("\\n","\n");
        uiLabel.bitmapFont = font;
        uiLabel.color = color;
        uiLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        // Labels are reused, so size, font and color are set again each time to clear what the
        // last use left.
        uiLabel.fontSize = uiLabel.defaultFontSize;
        uiLabel.gameObject.SetActive(true);
        // Position is set after activation, in the world space the UI camera sees.
        uiLabel.transform.position = uiWorldPosition;
        uiLabel.MakePixelPerfect();

        return uiLabel;
    }
    
    /// <summary>
    /// Displays a Text on a normalized screen position
    /// </summary>
    /// <param name="text">Text to display</param>
    /// <param name="font">Text font</param>
    /// <param name="color">Text color</param>
    /// <param name="normalizedScreenPosition">Text position in screen space in percent, viewed by the UI camera</param>
    /// <returns>
    /// The UILabel.
    /// </returns>
    public static UILabel DisplayTextNormalized(string text, UIFont font, Color color, Vector3 normalizedScreenPosition) {
        // Viewport coordinates run from 0 to 1, so (0.5, 0.5) is the screen centre.
        return DisplayText(text, font, color, UICamera.mainCamera.ViewportToWorldPoint(normalizedScreenPosition));
    }
    
    /// <summary>
    /// Displays a text on a world space position seen by the main camera
    /// </summary>
    /// <example>
    /// DisplayTextWorld("Hello", font, Color.red, transform.position);
    /// </example>
    /// <param name="text">Text to display</param>
    /// <param name="font">Text font</param>
    /// <param name="color">Text color</param>
    /// <param name="worldPosition">Text position in world space, viewed by the main camera</param>
    /// <returns>
    /// The UILabel.
    /// </returns>
    public static UILabel DisplayTextWorld(string text, UIFont font, Color color, Vector3 worldPosition) {
        return DisplayText(text, font, color, WorldToUICam(worldPosition));
    }
    
    public static Vector3 WorldToUICam(Vector3 position) {
        // Projects through the main camera to the screen, then back out through the UI camera.
        Vector3 posInUICam = UICamera.mainCamera.WorldThroughCameras(Camera.main, position);
        // z is zeroed so the label sits on the UI plane.
        posInUICam.z = 0;
        return posInUICam;
    }
}
