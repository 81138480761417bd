using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент отображения радара.
/// </summary>
public class UIPanelRadar : MonoBehaviour
{
    [SerializeField]
    private Image RadarIndicatorImage;
    private CarInfo _selectedCar;
    float _dist;
    [SerializeField]
    private float BlickStartMaxDistance = 80f;
    [SerializeField]
    private float BlinkDelay = 0.3f;
    
    List<RoadPartPolicePost> _posts = new List<RoadPartPolicePost>();
    private void Awake()
    {
        GameManager.OnPlayerCarLoaded += GameManagerOnPlayerCarLoaded;
        RoadPartPolicePost.PoliceActivated += RoadPartOnPoliceActivated;
        RoadPartPolicePost.PolicePlayerTriggerred += RoadPartOnPoliceTriggerred;
    }

    void Start()
    {
        StartCoroutine(BlickRadarCoroutine());
    }

    private void OnDestroy()
    {

        GameManager.OnPlayerCarLoaded -= GameManagerOnPlayerCarLoaded;
        RoadPartPolicePost.PoliceActivated -= RoadPartOnPoliceActivated;
        RoadPartPolicePost.PolicePlayerTriggerred -= RoadPartOnPoliceTriggerred;
    }

    private void GameManagerOnPlayerCarLoaded(CarInfo carInfo)
    {
        _selectedCar = carInfo;
    }

    private void RoadPartOnPoliceActivated(RoadPartPolicePost post)
    {
        _posts.Add(post);
    }

    private void RoadPartOnPoliceTriggerred(RoadPartPolicePost post)
    {
        _posts.Remove(post);
    }

    private void SortPostsByDistanceToPlayer()
    {
        if (_posts.Count < 2)
        {
            return;
        }
        _posts.Sort(ComparisonByDistance);
    }

/// <summary>
/// Мы получаем два полицейских поста, передаем их в Агрумент1 и Агрумент2, узнаем растояние между радаром и первым постом,
/// узнаем растояние между радаром и вторым постом, если растояние первого поста превышает растояние второго поста, то
/// первый полицейский пост возвращается в конец списка постов
/// </summary>
/// <param name="post1">Полицейский пост1</param>
/// <param name="post2">Полицейский пост2</param>
/// <returns></returns>
    int ComparisonByDistance(RoadPartPolicePost post1, RoadPartPolicePost post2)
    {
        float distance1 = Vector3.Distance(post1.transform.position, _selectedCar.transform.position);
        float distance2 = Vector3.Distance(post2.transform.position, _selectedCar.transform.position);
        return distance1.CompareTo(distance2);
    }

    void Update()
    {
        if (_selectedCar != null)
        {
            if (_posts.Count > 0)
            {
                SortPostsByDistanceToPlayer();
                _dist = Vector3.Distance(_selectedCar.transform.position, _posts[0].transform.position);
            }
        }
    }
/// <summary>
/// Радарный индикатор начинает мигать если есть полицейский пост и растояние между постом и автомобилем игрока
/// не превышает расстояния первого блика. Также пост должен находиться впереди автомобиля игрока.
/// </summary>
/// <returns></returns>
    private IEnumerator BlickRadarCoroutine()
    {
        while (gameObject.activeInHierarchy)
        {
            if (_posts.Count > 0 && _dist < BlickStartMaxDistance)
            {
                if (_selectedCar.transform.position.z < _posts[0].transform.position.z)
                {
                    yield return new WaitForSeconds(BlinkDelay);
                    RadarIndicatorImage.gameObject.SetActive(true);

                    yield return new WaitForSeconds(BlinkDelay);
                    RadarIndicatorImage.gameObject.SetActive(false);
                }
            }

            yield return null;
        }
    }
}
