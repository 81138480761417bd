using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Компонент перейда в Ютубе при нажатии на кнопку.
/// </summary>
public class ComposeCoOpenYoutube : ComposeComponent
{
    [SerializeField]
    private string OpenedUrl = "https://www.youtube.com/user/SampleChannel";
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
        Application.OpenURL(OpenedUrl);
    }
}
