/*
 * Declares an empty serializable component with no fields or behavior.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;

[Serializable]
public class FlyerMove : MonoBehaviour
{


}
