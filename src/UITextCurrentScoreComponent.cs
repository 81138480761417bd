using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент для отображения очков игроков.
/// </summary>
public class UITextCurrentScoreComponent : ComposeComponent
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
        if (PlayerPrefs.HasKey("GameCurScores"))
        {
            _text.text = PlayerPrefs.GetInt("GameCurScores").ToString();
        }
        else
        {
            _text.text = "0";
        }
   }
}
