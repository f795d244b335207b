// Stand-in for NGUI's UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UIPanel, UIWidgetContainer, UIButtonColor, UIButton, UIToggle (NGUI not available here).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public float relative;

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIPanel : UIRect
{
	public float alpha = 1f;
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public Color defaultColor = new Color(1f, 1f, 1f, 1f);
}

public class UIButton : UIButtonColor
{
	bool state = true;

	/// <summary>As in NGUI, a disabled component reads as not enabled.</summary>
	public bool isEnabled
	{
		get { return enabled && state; }
		set { state = value; }
	}
}

public class UIToggle : UIWidgetContainer
{
	public bool value;
}
