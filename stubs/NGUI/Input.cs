// Stand-in for NGUI 2.x UIInput and UIPopupList: an input keeps its text, shows it on its label, takes typed text through OnInput and submits on Enter; a popup list opens and closes on click.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string defaultText = "";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";
	bool mSelected;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateLabel(); }
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else { mSelected = false; UpdateLabel(); }
		}
	}

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null && string.IsNullOrEmpty(defaultText)) defaultText = label.text;
	}

	void Start() { UpdateLabel(); }
	void OnSelect(bool isSelected) { mSelected = isSelected; UpdateLabel(); }

	/// Typed text: a backspace deletes, Enter submits, anything else is added.
	void OnInput(string input)
	{
		if (!mSelected || !enabled) return;
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
			else if (c == '\r' || c == '\n') { Submit(); return; }
			else if (c >= ' ') mText += c;
		}
		UpdateLabel();
	}

	void Submit()
	{
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mText) && !mSelected ? defaultText : mText;
	}
}

public class UIPopupList : MonoBehaviour
{
	public float textScale;
	bool mOpen;

	public bool isOpen { get { return mOpen; } }

	void OnClick() { if (enabled) mOpen = !mOpen; }
	void OnSelect(bool isSelected) { if (!isSelected) mOpen = false; }
}
