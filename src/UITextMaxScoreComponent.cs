using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент для отображения лучшего результата очков игрока.
/// </summary>
public class UITextMaxScoreComponent : ComposeComponent
{
    private Text _text;
    private void Awake()
    {
        Init();
        Activate();
    }
    /// <summary>
    /// Инициализация данных для отображения очков игроков на экране.
    /// </summary>
    public override void Init()
    {
        _text = GetComponent<Text>();
    }
    /// <summary>
    /// Обновляем очки на экране.
    /// </summary>
    public override void Activate()
    {
        if (PlayerPrefs.HasKey("GameMaxScores"))
        {
            _text.text = PlayerPrefs.GetInt("GameMaxScores").ToString();
        }
        else
        {
            _text.text = "0";
        }
    }
}
