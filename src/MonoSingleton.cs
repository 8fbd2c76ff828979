using UnityEngine;

/// <summary>
/// Base of single-instance behaviours such as AdsMogoDemo; nothing of it is called.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
}
