using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Менеджер проигрывания рекламы в Плеере на сцене Гаража.
/// </summary>
public class GarageTvPromoManager : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Видео плеер.
    /// </summary>
    public MediaPlayerCtrl VideoPlayer;
    /// <summary>
    /// Массив видеороликов, которые будет проигрываться на видео плеере.
    /// </summary>
    [SerializeField]
    private VideoItem[] PromoVideoItems;
    /// <summary>
    /// Индекс массива видеороликов.
    /// </summary>
    private int _promoVideoIndex;
    /// <summary>
    /// Инициализация параметров, Установка ссылок на функционал для просмотра видеороликов.
    /// </summary>
    void Start()
    {
        VideoPlayer.m_strFileName = PromoVideoItems[_promoVideoIndex].VideoName;
        VideoPlayer.Load(PromoVideoItems[_promoVideoIndex].VideoName);
        VideoPlayer.Play();
        VideoPlayer.SetVolume(0f);
        VideoPlayer.OnVideoFirstFrameReady += OnFirstFrameReady;
        VideoPlayer.OnEnd += OnEnd;
    }
    /// <summary>
    /// При первом видеокадре ролика. Установка нулевого числа звука.
    /// </summary>
    void OnFirstFrameReady()  
    {
        Debug.Log("OnFirstFrameReady");
        VideoPlayer.SetVolume(0f);
    }
    /// <summary>
    /// При конце видеоролика, установка нового индекса и загрузка видеороликов для видео менеджера.
    /// </summary>
    void OnEnd() // на конце
    {
        Debug.Log("OnEnd");
        VideoPlayer.Stop();
        VideoItem item = GetNextPromoVideo();
        Debug.Log("D:" + item);
        VideoPlayer.m_strFileName = item.VideoName;
        VideoPlayer.Load(item.VideoName);
        VideoPlayer.Play();
    }
    /// <summary>
    /// Возвращает следующий видеоролик по индексу.
    /// </summary>
    /// <returns>Видеоролик.</returns>
    private VideoItem GetNextPromoVideo()
    {
        _promoVideoIndex++;
        if (_promoVideoIndex >= PromoVideoItems.Length)
        {
            _promoVideoIndex = 0;
        }
        return PromoVideoItems[_promoVideoIndex];
    }
    /// <summary>
    /// Открывает новую ссылку в браузере.
    /// </summary>
    /// <param name="eventData">Параметры вызова события, такие как положение указателя, данные об отпечатках пальцев и ID.</param>
    public void OnPointerDown(PointerEventData eventData)
    {
        Application.OpenURL(PromoVideoItems[_promoVideoIndex].GameUrl);
    }

    /// <summary>
    /// Класс видеоролика. Содержит название и ссылку на видеоролик.
    /// </summary>
    [System.Serializable]
    public class VideoItem
    {
        public string VideoName;
        public string GameUrl;
    }
}
