/*
 * A layer inspects the touch list and returns whether processing continues past it.
 */
using UnityEngine;

public interface IInputLayer
{
    bool should_continue_processing(System.Collections.Generic.List<TouchResult> touches);
}
