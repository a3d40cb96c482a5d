/*
 * On-screen keyboard target that appends typed text to the active label among inputs or removes
 * that label's last character, and switches which label is active.
 */
using UnityEngine;

public class VRInput : MonoBehaviour {
	
	public UILabel[] inputs;
	
	UILabel inputingLabel;
	
	int index = 0;
	
	public void type(string text)
	{
		inputingLabel.text += text;
	}
	public void backSpace()
	{
		if(inputingLabel.text.Length < 1)
			return;
		
		// Rebuilds the string without its final character; an empty label is left unchanged.
		char[] charArray = inputingLabel.text.ToCharArray();
		string newString = "";
		for(int i=0;i<charArray.Length-1;++i)
			newString += charArray[i];
		
		inputingLabel.text =  newString;
	}
	
	public void setInput(UILabel label)
	{
		inputingLabel.GetComponentInParent<selectableItem>().isSelected = false;
		inputingLabel = label;
		for(int i=0;i<inputs.Length;++i)
		{
			if(inputs[i] == label)
			{
				index = i;
				break;
			}
		}
	}
	// Use this for initialization
	void Start () {
		if(inputs.Length>0)
		{
			inputingLabel = inputs[index];
			inputingLabel.GetComponentInParent<selectableItem>().isSelected = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
