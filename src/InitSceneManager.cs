using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Менеджер для инициализации какой либо сцены. Применяется также для инициализации Загрузочного экрана при запуске игры.
/// </summary>
public class InitSceneManager : MonoBehaviour
{
    public float timeLeft = 6f;
	void Awake ()
	{
	}

    void Start()
    {

        Invoke("Load", timeLeft);
    }

    private void Load()
    {
       
        SceneManager.LoadScene(1);
    }
    void OnDestroy()
    {
    }
}
