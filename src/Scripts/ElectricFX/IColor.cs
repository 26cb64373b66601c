/*
 * Lets other code read and set one colour on an implementing object.
 */
using UnityEngine;

public interface IColor
{
    Color Color { get; set; }
}
