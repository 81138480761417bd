using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Выход из приложения при нажатии на кнопку.
/// </summary>
[RequireComponent(typeof(Button))]
public class ComposeQuitFromApplication : ComposeComponent
{
    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        GetComponent<Button>().onClick.AddListener(Activate);
    }

    public override void Activate()
    {
        Application.Quit();
    }
}
