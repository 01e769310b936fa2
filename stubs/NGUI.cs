// Stand-ins for the NGUI widgets that the scripts use (not NGUI): a label's text, a sprite's name,
// a checkbox and a slider. Setting a checkbox's or slider's value sends its functionName message
// to its eventReceiver every time, as the widget does when the user moves it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
}

/// <summary>What the checkbox and the slider share: the message sent when their value is set.</summary>
public class UIValueWidget : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = string.Empty;

	protected void notify(object value)
	{
		if (eventReceiver != null && functionName != string.Empty)
		{
			eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICheckbox : UIValueWidget
{
	private bool m_checked;

	public bool isChecked
	{
		get { return m_checked; }
		set
		{
			m_checked = value;
			notify(value);
		}
	}
}

public class UISlider : UIValueWidget
{
	private float m_value;

	public float sliderValue
	{
		get { return m_value; }
		set
		{
			m_value = value;
			notify(value);
		}
	}
}
