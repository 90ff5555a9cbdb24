/*
 * Stores the text field's current text as the shared user name, then logs it.
 */
using UnityEngine;

public class GameSocial : MonoBehaviour {
    public tk2dUITextInput TextInput;

    public void OnChangeName()
    {
        GameConstants.UserName = TextInput.Text;
        Debug.Log(GameConstants.UserName);
    }
}
