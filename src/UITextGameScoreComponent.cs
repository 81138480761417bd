using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент для работы с очками.
/// Подсчитывает количество очков при продвижении игрока по дороге, также поддерживает выход из начального фрейма пула дороги.
/// </summary>
public class UITextGameScoreComponent : ComposeComponent
{
    private Text _scoresText;
    private Vector3 _startPlayerPos;
    private CarBaseModel _playerCar;
    private int _totalScores = 0;
    private int _distanceScores = 0;
    private int _loadedScores;
    private int _changeScores = 0;
    private void Awake()
    {
        Init();
        Activate();
    }
    /// <summary>
    /// Подписываемся событие. Для передачи ссылки на загрузку автомобиля, выбранного игроком.
    /// </summary>
    public override void Init()
    {
        GameManager.OnPlayerCarLoaded += GameManagerOnPlayerCarLoaded;
        _scoresText = GetComponent<Text>();
    }

    private void GameManagerOnPlayerCarLoaded(CarInfo carInfo)
    {
        _playerCar = carInfo;
        _playerCar.OnCarDestroyed += PlayerCarOnCarDestroyed;
    }

    private void PlayerCarOnCarDestroyed()
    {
        StopAllCoroutines();
        SaveScores();
      
        UIGameFinishWindow finishWindow = FindObjectOfType<UIGameFinishWindow>();
        finishWindow.ShowWindow();

    }

    #region SCORES_MANAGMENT
    /// <summary>
    /// Загрузка очков. За просмотр видео рекламы на экране continue игрок может просмотреть видео и начать игру  с веса очков при проигрыше. 
    /// </summary>
    private void LoadScores()
    {
        var isWatchAd = PlayerPrefs.GetString("IsWatchAd");

        if (isWatchAd.Equals("true"))
        {
            _loadedScores = PlayerPrefs.GetInt("GameCurScores", 0);
            PlayerPrefs.SetString("IsWatchAd", "false");
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Сохранение очков игрока для их дальнейшего отображения, если игрок при проигрыше продолжи игру.
    /// </summary>
    private void SaveScores()
    {
        var recordScores = PlayerPrefs.GetInt("GameMaxScores", 0);
        PlayerPrefs.SetInt("GameCurScores", _totalScores);
        if (_totalScores > recordScores)
        {
            PlayerPrefs.SetInt("GameMaxScores", _totalScores);
        }
        PlayerPrefs.Save();
    }
    #endregion
    /// <summary>
    /// Начинаем подсчет очков,как только игрок получает возможность управлять автомобилем и проезжает определенное растояние.
    /// </summary>
    public override void Activate()
    {
        LoadScores();
        StartCoroutine(CalculateScores());
    }

    private IEnumerator CalculateScores()
    {
        while (true)
        {
            if (_playerCar != null)
            {
                // Подсчет очков за проезд растояния. Метод magnitude используется для опеределия точного результата за проезд расстояния.
                _distanceScores = (int) (_playerCar.GetCashedTransform().position - _playerCar.GetStartPos()).magnitude;
                _totalScores = _loadedScores + _distanceScores - _changeScores;
                _scoresText.text = _totalScores.ToString();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Отметка для получения нового количества очков, если автомобиль прошел фрейму начального дорожного пула.
    /// </summary>
    /// <param name="value">Значения количества очков, чтобы игрок попал во фрейм предыдущего дорожного пула.</param>
    public void RemoveScores(int value)
    {
        // Открепил ненужные очки игрока.
        if (_totalScores > value)
        {
            _changeScores += value;
        }
        // Оставил 0 очков.
        if (_totalScores <= value)
        {
            _changeScores += _totalScores;
        }
    }

    private void OnDestroy()
    {
        if (_playerCar != null)
        {
            _playerCar.OnCarDestroyed -= PlayerCarOnCarDestroyed;
        }
        GameManager.OnPlayerCarLoaded -= GameManagerOnPlayerCarLoaded;
    }
}
