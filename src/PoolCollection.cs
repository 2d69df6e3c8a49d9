/*
 * Builds one Pool per inspector Element in Awake and keeps them in a static list for lookup by
 * index or by name. That list is recreated on every Awake and is null before the first one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolCollection : MonoBehaviour
{
    [Header("Список пулов")]
    [SerializeField]
    private Element[] _poolElements;

    private static List<Pool> _pools;


    private void Awake()
    {
        _pools = new List<Pool>();

        for (int i = 0, j = _poolElements.Length; i < j; i++)
        {
            CreatePool(i);
        }
    }

    public void CreatePool(int number)
    {
        // An Element with no _parent is parented under this object's transform.
        Pool pool = new Pool(_poolElements[number], _poolElements[number]._parent==null?transform:_poolElements[number]._parent);
        _pools.Add(pool);
    }

    public static List<Pool> GetPools()
    {
        return _pools;
    }

    public static Pool GetPool(int number)
    {
        return _pools[number];
    }

    public static Pool GetPool(string poolName)
    {
        try
        {
            return _pools.Find((Pool pool) => { return pool._name == poolName; });
        }
        catch (Exception)
        { 
            return null;
        }
    }
}
