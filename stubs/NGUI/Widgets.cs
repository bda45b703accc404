// Stands in for the NGUI 2.x widget kit: panels, widgets (colour and alpha), labels, sprites,
// textures and the UI root. Nothing is drawn; the values are kept for the game and the host to read.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// The UIPanel on this object or the nearest parent that has one.
	public UIPanel panel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return null;
		}
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIGrid : MonoBehaviour
{
}
