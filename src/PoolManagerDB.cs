using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Схема данных для для системы объектов.
/// </summary>
public class PoolManagerDB : ScriptableObject
{
    /// <summary>
    /// Настройка. В случае если true: PoolManager делает PrespawnAmmount за один кадр.
    /// </summary>
    public bool PrespawnPoolItems;
    /// <summary>
    /// Чтобы работал PrespawnPoolItem, параметр не должен быть равен нулю.
    /// </summary>
    public int PrespawnAmmount = 10;
    /// <summary>
    ///  Список PoolItem.
    /// </summary>
    [Space(10)]
    public List<PoolItem> AllPoolItemsList = new List<PoolItem>();
    /// <summary>
    /// Базовый класс PoolItem. Имя должно совпадать с тем, чтобы получить пользу от PoolDB скрипта. 
    /// </summary>
    [System.Serializable]
    public class PoolItem
    {
        public GameObject PoolGameObject;
        public string ItemName = string.Empty;
    }
}
