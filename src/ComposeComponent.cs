using UnityEngine;

/// <summary>
/// Базовый синхронный компонент для экранов UI.
/// </summary>
public abstract class ComposeComponent : MonoBehaviour
{
    /// <summary>
    /// Инициализация компонента.
    /// </summary>
    public abstract void Init();
    /// <summary>
    /// Активация компонента.
    /// </summary>
    public abstract void Activate();
}
