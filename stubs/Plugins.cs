// Stand-ins (not the makers' code) for the UI, EventSystems, SceneManagement and ad-service
// namespaces of Unity, the Standard Assets components and the video plug-in MediaPlayerCtrl.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    // The host clicks a button by invoking onClick.
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        private void OnEnable() => current = this;
        // The host's taps fall on the scene, never on the UI.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // Loads at the end of the frame, from the build list that the host registered.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.ActiveScene;

        public static void LoadScene(string sceneName)
        {
            if (Host.IndexOf(sceneName) < 0) Debug.LogError($"Scene '{sceneName}' couldn't be loaded: it is not in the build list");
            else Host.RequestLoad(Host.IndexOf(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    // The ad service: supported, ready once initialized, and every ad answers Answer.
    public static class Advertisement
    {
        /// <summary>Not the service's: what the stand-in answers to Show.</summary>
        public static ShowResult Answer = ShowResult.Finished;
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show(string placementId, ShowOptions options) => options?.resultCallback?.Invoke(Answer);
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public class AxisTouchButton : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour { }

    public class WaypointProgressTracker : MonoBehaviour
    {
        private WaypointCircuit _circuit;
        public void SetCircuit(WaypointCircuit circuit) => _circuit = circuit;
        public WaypointCircuit GetCircuit() => _circuit;
    }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour { }
}

/// <summary>
/// The video plug-in: the first frame shows in the frame after Play, and a video ends when VideoLength seconds have played.
/// </summary>
public class MediaPlayerCtrl : MonoBehaviour
{
    public string m_strFileName;
    public float VideoLength = 5f;
    public float Volume = 1f;
    public event Action OnVideoFirstFrameReady;
    public event Action OnEnd;
    private int _playFrame = -1;
    private bool _firstFrameShown;
    private float _secondsPlayed;

    public void Load(string fileName) => m_strFileName = fileName;

    public void Play()
    {
        _playFrame = Host.FrameCount;
        _firstFrameShown = false;
        _secondsPlayed = 0f;
    }

    public void Stop() => _playFrame = -1;
    public void SetVolume(float volume) => Volume = volume;

    private void Update()
    {
        if (_playFrame < 0 || Host.FrameCount <= _playFrame) return;
        if (!_firstFrameShown)
        {
            _firstFrameShown = true;
            OnVideoFirstFrameReady?.Invoke();
        }
        _secondsPlayed += Time.deltaTime;
        if (_secondsPlayed < VideoLength) return;
        _playFrame = -1;
        OnEnd?.Invoke();
    }
}
