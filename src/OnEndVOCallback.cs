using UnityEngine;

/// <summary>
/// Parameterless void callback type, separate from OnEndCallback but with the same signature.
/// </summary>
public delegate void OnEndVOCallback();
