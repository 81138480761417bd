using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент для отображения слкорости автомобиля.
/// </summary>
public class UITextCarSpeedComponent : ComposeComponent
{
    private Text _text;
    private CarInfo _selectedCar;

    private void Awake()
    {
        Init();
    }

    void Start()
    {
        GameManager.Instance.SelectedCar.OnCarDestroyed += SelectedCarOnCarDestroyed;
        Activate();
    }

    void Update()
    {
        UpdateSpeedText();
    }

    private void OnDestroy()
    {
        GameManager.OnPlayerCarLoaded -= GameManagerOnPlayerCarLoaded;
        GameManager.Instance.SelectedCar.OnCarDestroyed -= SelectedCarOnCarDestroyed;
    }

    /// <summary>
    /// Подписываемся на событие. для загрузки игрового мира. 
    /// </summary>
    public override void Init()
    {
        GameManager.OnPlayerCarLoaded += GameManagerOnPlayerCarLoaded;
        Debug.Log("Init");
    }
    /// <summary>
    /// Перехватываем событие. Когда создание автомобиля, выбранного игроком, в игровом мире закончено.
    /// Передаем ссылку на автомобиль, выбранный игроком.
    /// </summary>
    private void GameManagerOnPlayerCarLoaded(CarInfo carInfo)
    {
        
        Debug.Log("Car loaded");
        _text = GetComponent<Text>();
        _selectedCar = carInfo;
    }

    /// <summary>
    /// В этом компоненте не происходит активация. Для обновления скорости в тексте используется метод Update().
    /// </summary>
    public override void Activate()
    {
        
    }
    private void UpdateSpeedText()
    {
        if (_selectedCar != null)
        {
            _text.text = _selectedCar.GetSpeed().ToString("F0");
        }
    }

    private void SelectedCarOnCarDestroyed()
    {
       transform.parent.gameObject.SetActive(false);
    }
}
