/*
 * Forwards each change of this object's Toggle to TextManager.QuestMan with this GameObject's
 * name; isOn is ignored, so every change flips that quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
    public TextManager TManager;
    Toggle tog;


	// Use this for initialization
	void Start ()
    {
        tog = gameObject.GetComponent<Toggle>();
        tog.onValueChanged.AddListener((bool isOn) =>
        {
            toggleTrigger();

        });
    }

    public void toggleTrigger()
    {
        TManager.SendMessage("QuestMan", name);
    }
}
