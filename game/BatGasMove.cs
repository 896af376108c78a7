/*
 * Empty component with no fields or behaviour of its own.
 */
using System;

[Serializable]
public class BatGasMove : UnityEngine.MonoBehaviour
{
}
