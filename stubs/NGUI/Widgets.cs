// Small replacement of the NGUI widgets the game's scripts call: UILabel, UISprite, UITexture, UIButton, UIToggle, UICamera.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	// A disabled button takes no taps.
	public bool isEnabled = true;
}

public class UIToggle : MonoBehaviour
{
	public bool value;

	// A tap flips the check box before the other scripts on it hear the click.
	void OnClick()
	{
		value = !value;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go) => hoveredObject != null && hoveredObject == go;
}
