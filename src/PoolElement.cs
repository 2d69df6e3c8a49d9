/*
 * Holds a pooled object's transform, script and busy flag.
 */
using UnityEngine;

public class PoolElement : ScriptableObject
{
    public bool IsBusy { get; set; }

    public Transform _transform { get; set; }

    public MonoBehaviour _script { get; set; }
}
