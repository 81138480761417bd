using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  Компонент открытия страницы в ВК при нажатии на кнопку.
/// </summary>
public class ComposeCoOpenVk : ComposeComponent
{
    [SerializeField]
    private string OpenedUrl = "https://vk.com/sample_reviews";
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
