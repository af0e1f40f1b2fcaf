/*
 * Character-choice screen. Each button opens the decide dialog with a fixed inventory ID (21, 31
 * or 41), and InitSetting hides this screen.
 */
using UnityEngine;

public class CharacterSelectDialogController : MonoBehaviour
{
	private static CharacterSelectDialogController mInstance = null;
	
	public static CharacterSelectDialogController getInstance()
	{
		return mInstance;
	}

	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void InitSetting()
	{
		mInstance.gameObject.SetActive(false);
	}

	public void PushChar1Button()
	{
		// The decide dialog stores this ID and passes it to Account.SetDecideCharID if the choice
		// is confirmed.
		DecideCharacterDialogController.getInstance().SetActive(21);
	}
	
	public void PushChar2Button()
	{
		DecideCharacterDialogController.getInstance().SetActive(31);
	}
	
	public void PushChar3Button()
	{
		DecideCharacterDialogController.getInstance().SetActive(41);
	}
}
