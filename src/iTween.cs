using UnityEngine;
using System.Collections;

/// <summary>
/// Tween step signature that receives the target object and a Hashtable of arguments.
/// </summary>
public delegate void iTweenAction(GameObject target, Hashtable args);
