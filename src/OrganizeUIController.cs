/*
 * Handles presses on the organize screen's buttons, which are told apart by their GameObject name.
 * "confirm" saves the circle arrangement first, while "cancel" does not. Both then destroy
 * "GesturesOrganize" and load the scene saved under "PreviousScene".
 */
using UnityEngine;

public class OrganizeUIController : MonoBehaviour
{

    OrganizeViewManager _organizeViewManager;

    SaveData _saveData;
    // Start is called before the first frame update

    void Start()
    {
        _organizeViewManager = GameObject.Find("UI").GetComponent<OrganizeViewManager>();

        _saveData = GameObject.Find("UI").GetComponent<SaveData>();

    }

    void OnPress(bool isDown)
    {

        print("OnPress");
        // Only the press-down edge counts, and GoScene sets the state to "busy", so presses are
        // ignored once a scene load has begun.
        if (isDown && _organizeViewManager._gameState == "standby")
        {
            print("button-name-- " + name);
            if (name == "confirm")
            {
                _organizeViewManager.checkCircle();
                Destroy(GameObject.Find("GesturesOrganize"));
                string _sceneName = _saveData.loadDataByString("PreviousScene", "0");
                _organizeViewManager.GoScene(_sceneName);

            }
            if (name == "cancel")
            {
                Destroy(GameObject.Find("GesturesOrganize"));
                string _sceneName = _saveData.loadDataByString("PreviousScene", "0");
                _organizeViewManager.GoScene(_sceneName);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
