/*
 * Declares two callback types, one taking no arguments and one receiving a single value of generic
 * type T.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace LanleLor.TooltipDemo
{
    public delegate void PointerAction();
    public delegate void PointerEvent<T>(T data);
}
