// Stand-ins for the NGUI widgets the scripts use: the values a widget holds, nothing drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISlider : MonoBehaviour {
	public float value;
}

public class UIToggle : MonoBehaviour {
	public bool value;
}

public class UIPopupList : MonoBehaviour {
	public List<string> items = new List<string>();
	public string value = "";
	public void AddItem(string text) { items.Add(text); }
}

// The colour that its colors give at the value of the UISlider on the same object.
public class UISliderColors : MonoBehaviour {
	public Color[] colors = { Color.red, Color.yellow, Color.green };

	public Color c {
		get {
			float at = Mathf.Max(0, System.Math.Min(1, GetComponent<UISlider>().value)) * (colors.Length - 1);
			int i = System.Math.Min((int)at, colors.Length - 2);
			return Color.Lerp(colors[i], colors[i + 1], at - i);
		}
	}
}
