using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Менеджер для работы и создания пула игровых объектов. Быстро создает указанный игровой объект и позволяет использовать его несколько раз. К примеру машинки в игре.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;
    [SerializeField]
    private PoolManagerDB PoolDB;
    
    private Dictionary<string, List<GameObject>> PoolItemsDict = new Dictionary<string, List<GameObject>>();

    private Transform _poolItemsParent;
    public void Awake()
    {
        Instance = this;
        _poolItemsParent = new GameObject("Pool_Items_Parent").transform;
        PoolDB = Resources.Load<PoolManagerDB>("PoolManagerDB");
     
        if (PoolDB)
        {
            foreach (PoolManagerDB.PoolItem poolItem in PoolDB.AllPoolItemsList)
            {
                // Добавление ключа и нового списка игровых объектов.
                PoolItemsDict.Add(poolItem.ItemName, new List<GameObject>());

                // Если prespawn установлен, то создаём игровые объекты по количеству prespawn.
                if (PoolDB.PrespawnPoolItems)
                {
                    for (int i = 0; i < PoolDB.PrespawnAmmount; i++)
                    {
                        GameObject temp = Instantiate(poolItem.PoolGameObject, _poolItemsParent.position, Quaternion.identity);

                        if (temp)
                        {
                            temp.name = poolItem.ItemName;
                            temp.transform.SetParent(_poolItemsParent);
                            temp.gameObject.SetActive(false);
                            PoolItemsDict[poolItem.ItemName].Add(temp);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Возвращает свободный объект пула по имени.
    /// </summary>
    /// <param name="itemName"></param>
    /// <returns></returns>
    public GameObject GetFreePoolItem(string itemName)
    {
        GameObject result = null;
        if (PoolDB == null) return null;
        if (!PoolItemsDict.ContainsKey(itemName))
        {
            Debug.LogWarningFormat("Not find pool item : {0}", itemName);
            return null;
        }

        List<GameObject> poolList = PoolItemsDict[itemName];

        if (poolList == null) return null;
        if (poolList.Count > 0)
        {
            result = poolList.Find(x => x.gameObject.activeInHierarchy == false);
        }


        // The result is null because pool manager doesn't have this item, 
        // But it absolutely not mean that you don't have this item in list
        // You can add new item in runtime if you want
        if (result == null)
        {
            PoolManagerDB.PoolItem temp = PoolDB.AllPoolItemsList.Find(x => x.ItemName.Equals(itemName));
            if (temp != null)
            {

                result = Instantiate(temp.PoolGameObject, _poolItemsParent.position, Quaternion.identity);
                if (result)
                {
                    result.name = temp.ItemName;
                    result.transform.SetParent(_poolItemsParent);
                    poolList.Add(result);

                }
            }
        }

        return result;
    }
}
