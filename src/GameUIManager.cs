/*
 * Reloads the active scene by its name when the assigned button is clicked, and quits the
 * application whenever Escape, the back key, is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUIManager : MonoBehaviour
{
    public Button RestartSceneButton;

    void Start()
    {
        RestartSceneButton.onClick.AddListener(RestartScene);
    }

    private void RestartScene()
    {        
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
