using UnityEngine;

/// <summary>
/// Parameterless void callback type for signalling that something has ended.
/// </summary>
public delegate void OnEndCallback();
